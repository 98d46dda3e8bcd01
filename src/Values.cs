using UnityEngine;

public static class Wait
{
	public static readonly WaitForSeconds SP_04 = new WaitForSeconds(0.4f);
}

/// <summary>
/// Shared vectors and waits.
/// </summary>
public static class PV
{
	public static readonly Vector3 VECTOR_0 = Vector3.zero;
	public static readonly Vector3 VECTOR_1 = Vector3.one;
	public static readonly Vector3 VECTOR_1_P3 = new Vector3(1.3f, 1.3f, 1.3f);
	public static readonly WaitForSeconds WAIT_FOR_P2 = new WaitForSeconds(0.2f);
}

public static class Colors
{
	/// <summary>
	/// alpha is on the 0 to 255 scale.
	/// </summary>
	public static Color Alpha(Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha / 255f);
	}
}
