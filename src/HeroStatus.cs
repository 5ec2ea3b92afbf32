/*
 * Plain data holder for the hero's current effect, the effect to restore later, and the death and
 * jump flags. HeroAction reads and writes it, and HeroHead reads it through Hero.
 */
using UnityEngine;

public class HeroStatus {

	public enum StatusEffect
	{
		None, 
		Football, 
		Scared, 
		PreBurp, 
		Burping, 
	}

	private bool _isDead;
	private bool _isJumping;
	private bool _isDoubleJumping;
	private bool _isGrounded;
	
	private StatusEffect _tmpStatusType;
	public StatusEffect status;

	public StatusEffect tmpStatusType { get{return _tmpStatusType;} set {_tmpStatusType = value;} }
	public bool isDead { get{return _isDead;} set {_isDead = value;} }
	public bool isGrounded { get{return _isGrounded;} set {_isGrounded = value;} }
	public bool isJumping { get{return _isJumping;} set {_isJumping = value;} }
	public bool isDoubleJumping { get{return _isDoubleJumping;} set {_isDoubleJumping = value;} }
}
