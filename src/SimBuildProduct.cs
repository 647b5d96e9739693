/*
 * Keeps a fixed pool of build-progress gauges and binds them to target objects on demand. Load
 * must run first: it sizes the pool from the landmark count, creates every gauge hidden under this
 * object at half scale and builds the target map. SetBuildGauge updates a bound target's gauge
 * while now is positive, gives a new target the first hidden gauge, and hides and unbinds a gauge
 * once now reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲージを錬金工房建設時に生成.
/// </summary>
public class SimBuildProduct : MonoBehaviour 
{
	private GameObject				m_build_gauge_bar_prefab	= null;
	private SimGauge[]				m_build_gauge_bar			= null;
	private Dictionary<GameObject, SimGauge> m_build_gauge_dic = null;
	private int m_build_max = 5;
	
	public void Load()
	{
		// The default of 5 is replaced by the number of landmarks the user has.
		m_build_max = UserDataManager.Landmarks.Values.Count;
		LoadPrefab();
		CreateGaugeBar();
		m_build_gauge_dic = new Dictionary<GameObject, SimGauge>();
	}
	/// <summary>
	/// ゲージを読み込む
	/// </summary>
	private void LoadPrefab()
	{
		m_build_gauge_bar_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/uiHPBar02_build") as GameObject;
	}
	/// <summary>
	/// ゲージバー作成.
	/// </summary>
	private void CreateGaugeBar()
	{
		m_build_gauge_bar = new SimGauge[this.m_build_max];
		for(int i = 0; i < this.m_build_max; ++i)
		{
			GameObject game_obj = SceneManager.Instantiate(m_build_gauge_bar_prefab) as GameObject;
			m_build_gauge_bar[i] = game_obj.GetComponent<SimGauge>();
			game_obj.transform.parent = this.transform;
			game_obj.transform.localScale *= 0.5f; // このままだと、floatingTextと同じサイズになっている。後で、SwordBattleFloatingText_BattleDamageとSimGaugeのスケールが一緒だと問題がある。(SwordBattleFloatingText_BattleDamageのスケールは*2.5で出してる)
			
			game_obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// ゲージ設定.
	/// </summary>
	public void SetBuildGauge(GameObject target_obj, float max, float now)
	{
		if(m_build_gauge_dic.ContainsKey(target_obj))
		{
			if(now > 0f)
			{
				ExecBuidGauge(target_obj, max, now);
			}
			else
			{
				// A value of zero or less frees the gauge for another target.
				m_build_gauge_dic[target_obj].gameObject.SetActive(false);
				m_build_gauge_dic.Remove(target_obj);
			}
			
		}
		else
		{
			if(now > 0f)
			{
				// When every gauge is in use the request is dropped and the target stays unbound.
				foreach(SimGauge gauge_bar in this.m_build_gauge_bar)
				{
					if(!gauge_bar.gameObject.activeSelf)
					{
						gauge_bar.gameObject.SetActive(true);
						gauge_bar.gameObject.transform.position = target_obj.transform.position;
						gauge_bar.SetTime(max, now);
						m_build_gauge_dic.Add(target_obj, gauge_bar);
						break;
					}
				}
			}
		}
		
	}
	/// <summary>
	/// ビルドゲージ情報を入れる
	/// </summary>
	private void ExecBuidGauge(GameObject target_obj, float max, float now)
	{
		// Rechecks the binding, so a call for an unbound target does nothing.
		if(m_build_gauge_dic.ContainsKey(target_obj))
		{
			SimGauge gauge = m_build_gauge_dic[target_obj];
			gauge.gameObject.SetActive(true);
			gauge.gameObject.transform.position = target_obj.transform.position;
			gauge.SetTime(max, now);
		}
	}
}
