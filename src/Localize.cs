using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

/// <summary>
/// The game's texts, read from Resources/Strings (one "key=text" a line); a missing key reads as
/// itself.
/// </summary>
public class Localize
{
	public static Localize Instance = new Localize();
	private Dictionary<string, string> texts;

	public string GetTextValue(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Strings");
			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
			}
		}
		string value;
		return texts.TryGetValue(key, out value) ? value : key;
	}

	/// <summary>
	/// GetMemberName(() => Messages.ok) gives "ok".
	/// </summary>
	public static string GetMemberName<T>(Expression<Func<T>> member)
	{
		return ((MemberExpression)member.Body).Member.Name;
	}
}

/// <summary>
/// One member per text key.
/// </summary>
public static class Messages
{
	public static string accept, access_permission, congratulation, download_this_amazing_game, enjoying_the_game,
		exit, later, needs_read_write, no, ok, oops, quit_game, rate, reset, resume, share_anyway, shared_title,
		successfully_purchased, there_was_a_problem_connection_to_the_network, yes,
		pause, revive, watch_video_to_continue, continue_for_25_stars, facebook, thanks_for_sharing;
}
