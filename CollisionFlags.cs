/*
 * Values are distinct powers of two, so categories combine with bitwise OR.
 */
namespace TheGameNamespace
{
	public enum CollisionFlags
	{
		None = 0x00,
		Map				= 0x01,
		Tank			= 0x02,
		EnemyGround		= 0x04,
		EnemyProjectile	= 0x08,
		EnemyFlying		= 0x10,
		IsCollidable	= 0x20,
	};
}
