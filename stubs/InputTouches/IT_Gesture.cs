// Stand-in for the Input.Touches plugin: the charge gesture of a held touch. The host reports a
// charge through Charge.
using UnityEngine;

public class ChargedInfo
{
	public float percent;
}

public static class IT_Gesture
{
	public delegate void ChargingHandler(ChargedInfo cInfo);
	public static event ChargingHandler onChargingE;

	static IT_Gesture() { Host.resets += () => onChargingE = null; }

	/// <summary>The held touch has charged to that share (0 to 1).</summary>
	public static void Charge(float percent) { onChargingE?.Invoke(new ChargedInfo { percent = percent }); }
}
