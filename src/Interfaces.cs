/*
 * Declares Unity-facing contracts: one for driving a pig's movement, speed and death, and small
 * single-method interfaces through which objects react to explosions, burning, beams, collection,
 * burps and landing.
 */
using UnityEngine;

public interface IPigControllable
{
	void Jump ();
	void Move (Rigidbody2D rigidBody2d, float speedX, float speedY);
	void Die ();
	void Idle();
	void Fall (Rigidbody2D rigidbody2D);
	void SetSpeed (float speed, Pig pig);
}

public interface IExploitable
{
	void Explode (Vector2 position);
}
public interface IBurneable
{
	void Burn (Vector2 position);
}

public interface IBeameable
{
	void BeamExplode (Vector2 position);
}

public interface ICollectable
{
	void Collect ();
}
public interface IBurpeable
{
	void BeBurped ();
}
public interface IGroundable
{
	void OnGround ();
}
