using belratia.client;

/// <summary>
/// A pair of facing garrison slots, the player's hero group A and the enemy hero B, and how each
/// side's troops fare against the other's: ke when its impact on the other is above 1, sheng when
/// below 1, none when even or when a side has no hero.
/// </summary>
[System.Serializable]
public class GarrisonRelation {
	public enum ERelation {
		E_NONE,
		E_KE,
		E_SHENG,
	}

	public GarrisonHeroGroup A;
	public UIGarrisonEnemyHero B;

	public ERelation A2B() {
		return Relation(A.hero, B.hero);
	}

	public ERelation B2A() {
		return Relation(B.hero, A.hero);
	}

	static ERelation Relation(ClientHero attack, ClientHero defense) {
		if (attack == null || defense == null) {
			return ERelation.E_NONE;
		}
		float impact = elnovik.Battle.CalcImpact(attack, defense);
		if (cslib.Math.IsZero(1 - impact)) {
			return ERelation.E_NONE;
		}
		return impact > 1 ? ERelation.E_KE : ERelation.E_SHENG;
	}
}
