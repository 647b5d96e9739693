/*
 * Plays a skill cut-in that shows a character texture and a skill name. Init caches the tweeners
 * and hides the animation object, SetSkillCutin restarts everything from the beginning, and Exec
 * advances the particles by a fixed frame time.
 */
using UnityEngine;

public class UISkillCutIn : MonoBehaviour
{
	[SerializeField]
	private UILabel m_skill_name_label;

	[SerializeField]
	private UITexture m_skill_chara_tex;

	public Animation m_cut_in_anim;

	[SerializeField]
	private ParticleSystem[] m_particles;

	private UITweener[] m_tweeners;

	public void Init()
	{
		m_tweeners = m_cut_in_anim.gameObject.GetComponentsInChildren<UITweener>();
		m_cut_in_anim.gameObject.SetActive(value: false);
	}

	public void Exec()
	{
		if (m_particles != null)
		{
			for (int i = 0; i < m_particles.Length; i++)
			{
				// Particles advance by BtlDef.FRAME_TIME_CONST per call without restarting, so
				// their speed depends on how often Exec is called.
				m_particles[i].Simulate(BtlDef.FRAME_TIME_CONST, withChildren: true, restart: false);
			}
		}
	}

	private void OnDestroy()
	{
	}

	public void SetSkillCutin(Texture2D chara_tex, string skill_name)
	{
		m_cut_in_anim.gameObject.SetActive(value: true);
		m_cut_in_anim.Play();
		m_skill_name_label.text = skill_name;
		m_skill_chara_tex.mainTexture = chara_tex;
		// Rewinds every clip, so a cut-in that is already playing starts again from the beginning.
		foreach (AnimationState state in m_cut_in_anim)
		{
			state.time = 0f;
		}
		foreach (UITweener tweener in m_tweeners)
		{
			tweener.ResetToBeginning();
			tweener.PlayForward();
		}
	}

	public void ResetSkillCutin()
	{
		m_cut_in_anim.gameObject.SetActive(value: false);
		m_skill_name_label.text = string.Empty;
		m_skill_chara_tex.mainTexture = null;
	}
}
