/*
 * Central audio switchboard holding the game's AudioSources, a persisted sound on/off setting, and
 * background music that follows it. Most play methods check the stored IS_SOUND value on each
 * call. PlaySound also requires the static isSound flag, which CheckSound keeps in step with
 * PlayerPrefs. The toggle methods flip a flag, store it and rerun CheckSound, so the music starts
 * or pauses at once.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
    public const string IS_SOUND = "isSound";
    const string IS_MUSIC = "isMusic";

    public static SoundManager Instance;

    public AudioSource buttonSound;
    public AudioSource scoreCollect;
    public AudioSource giveStar;
    public AudioSource wheelStopRotation;
    public AudioSource explodeSound;
    public AudioSource bgSound1;
    public AudioSource smash;
    public AudioSource notEnoughCurrency;
    public AudioSource bonusPoint;
    /// <summary>
    /// FormerlySerializedAs keeps clips assigned in the inspector under the old field name after
    /// the rename.
    /// </summary>
    [FormerlySerializedAs("keyCollect")] public AudioSource targetCollect;
    public AudioSource wheelRotation;
    public AudioSource wheelFinishRotation;
    [FormerlySerializedAs("charFail")] public AudioSource levelComplete;
    public AudioSource charUnlock;
    public AudioSource wheelRotationHook;
    public AudioSource slowdown;
    public AudioSource levelStart;
    public AudioSource clockTick;
    public AudioSource bellSound;
    public AudioSource stepSound;
    public AudioSource timeCollect;
    public AudioSource shieldCollect;
    public AudioSource shieldBroken;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;


    public static bool isSound;
    public static bool isMusic;
    
    private void Awake()
    {
        if (Instance == null) {
            Instance = this;
        }
    }

    private void Start()
    {
        // The first run defaults sound to on; later runs keep the stored choice.
        if(!PlayerPrefs.HasKey(IS_SOUND)){

            PlayerPrefs.SetInt(IS_SOUND, 1);
        }
        
        CheckSound();
    }

    public void CheckSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            isSound = true;
            // PlayBGSound starts the music only if it is not already playing, so repeated checks
            // do not restart it.
            PlayBGSound();
        }
        else {
            isSound = false;
            // bgSound1 may be unassigned, so the pause is guarded.
            if (bgSound1)
            {
            bgSound1.Pause();
            }
        }
    }
    
    public void PlayBellSound()
    {
        // These play methods check the stored setting rather than isSound, so they follow
        // PlayerPrefs directly. With no stored key yet, GetInt returns 0 and they stay silent.
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            bellSound.Play();
        }
    }
    
    public void PlayTickSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            clockTick.Play();
        }
    }
    
    public void PlayLevelStartSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){

            levelStart.Play();
        }
    }
    
    public void PlayLevelCompleteSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){

            levelComplete.Play();
        }
    }

    public void PlayBlastSound()
    {
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            wheelRotationHook.Play();
        }
    }
    
    public void StopFallSound()
    {
        // Stopping is not gated, so a sound already playing can still be stopped after sound is
        // turned off.
        wheelRotationHook.Stop();
       
    }
    
    public void PlayBGSound(){

        if (bgSound1 != null && !bgSound1.isPlaying){
           
            bgSound1.Play();
        }
    }
    
    public void ToggleSound(Action<bool> isSoundOn)
    {
        // Flips the static flag, stores the new value, reruns CheckSound and then reports the
        // result through the callback.
        if(isSound){
            isSound = false;
            PlayerPrefs.SetInt(IS_SOUND, 0);
            CheckSound();
            isSoundOn(false);
        }else{
            isSound = true;
            PlayerPrefs.SetInt(IS_SOUND, 1);
            CheckSound();
            isSoundOn(true);
            // The click plays only when turning sound on, since PlaySound stays silent while sound
            // is off.
            PlaySound(Instance.buttonSound);
        }
    }

    public void PlayButtonSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            buttonSound.Play();
        }
    }
    
    public void PlayScoreSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            Instance.scoreCollect.Play();
        }
    }
    
    public void PlayTargetCollectSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            Instance.targetCollect.Play();
        }
    }
    
    public void PlayWallHitSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){
            Instance.smash.Play();
        }
    }
    
    public void PlayExplodeSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){

            Instance.explodeSound.Play();
        }
    }
    
    public void PlayDoorCloseSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){

            Instance.wheelFinishRotation.Play();
        }
    }
    
    public void PlayDoorOpenSound(){
        if (PlayerPrefs.GetInt(IS_SOUND) == 1){

            Instance.wheelRotation.Play();
        }
    }
    
    public void PlayShootSound(){
        if(PlayerPrefs.GetInt(IS_SOUND) == 1){
            wheelStopRotation.Play();
        }
    }

    /// <summary>
    /// Same flip as the callback version, but it returns the new state and plays no click.
    /// </summary>
    public bool ToggleSound(bool isSoundOn)
    {
        if(isSound){
            isSound = false;
            PlayerPrefs.SetInt(IS_SOUND, 0);
            CheckSound();
            return isSound;
        }else{
            isSound = true;
            PlayerPrefs.SetInt(IS_SOUND, 1);
            CheckSound();
            return isSound;
        }
    }

    public bool ToggleMusic(bool isSoundOn)
    {
        // Flips and stores the music flag, then reruns CheckSound and returns the new value.
        if (isMusic)
        {
            isMusic = false;
            PlayerPrefs.SetInt(IS_MUSIC, 0);
            CheckSound();
            return isMusic;
        }
        else
        {
            isMusic = true;
            PlayerPrefs.SetInt(IS_MUSIC, 1);
            CheckSound();
            return isMusic;
        }
    }
    
    public void PlaySound(AudioSource audio)
    {
        // Plays only when the static flag and the stored setting both say on and audio is
        // assigned; a null source is ignored.
        if (isSound && PlayerPrefs.GetInt(IS_SOUND) == 1 && audio)
        {
            audio.Play();
        }
    }
}
