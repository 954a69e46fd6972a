// Stand-in for the effect kit's NcParticleSystem, written from the game's calls (SkillEffectManager sets the height
// below which its particles end). Nothing is drawn here, so the value is only kept.
using UnityEngine;

public class NcParticleSystem : NcEffectBehaviour
{
	public float m_fDestructPosY;
}
