using UnityEngine;
using System.Collections;

/// <summary>
/// End-of-section fireworks: shows pooled effects at random spots between the screen anchors, a
/// first burst at once and the rest one by one.
/// </summary>
public class Game_LevelEndSalut : MonoBehaviour
{
	public GameObject[] m_Effects;
	public AudioClip a_Salut_sound;
	public Vector2 v_Y_range = new Vector2(-1f, 3f);

	public void Initilization()
	{
		Off_Objects();
	}

	/// <summary>
	/// Shows _count effects: _burst of them at once, then one every _delay seconds.
	/// </summary>
	public void SpawnEffect(float _delay, int _count, int _burst)
	{
		StartCoroutine(ISpawn(_delay, _count, _burst));
	}

	IEnumerator ISpawn(float _delay, int _count, int _burst)
	{
		for (int i = 0; i < _count; i++)
		{
			if (i >= _burst)
				yield return new WaitForSeconds(_delay);
			ShowEffect();
		}
	}

	private void ShowEffect()
	{
		for (int i = 0; i < m_Effects.Length; i++)
		{
			if (!m_Effects[i].activeSelf)
			{
				float x = Random.Range(Scene_Manager.insta.m_AnchorLeft.position.x, Scene_Manager.insta.m_AnchorRight.position.x);
				float y = Random.Range(v_Y_range.x, v_Y_range.y);
				m_Effects[i].transform.position = new Vector3(x, y, m_Effects[i].transform.position.z);
				m_Effects[i].SetActive(true);
				SoundManager.insta.PlaySound(a_Salut_sound, this);
				break;
			}
		}
	}

	public void Off_Objects()
	{
		StopAllCoroutines();
		for (int i = 0; i < m_Effects.Length; i++)
			m_Effects[i].SetActive(false);
	}
}
