/*
 * A projectile a Shootable can be struck by: the Shootable takes DamageDeals from its health and
 * then calls Hit so the projectile can end itself.
 */

public interface IProjecile
{
	float DamageDeals { get; }

	void Hit();
}
