/*
 * Spawns fish from a fixed pool, m_Fishes, reusing inactive ones. Spawn places i_First_Fishes fish
 * across the view right away, then starts a repeating coroutine that adds a fish every
 * v_Spawn_Time seconds at a screen edge. StopSpawn and Complite end that loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_2_1_Fish_manager : GameObj_Base {

	public G21_Fish[] m_Fishes;

	public Vector2 v_Spawn_Time = new Vector2(1f, 2f);
	public int i_First_Fishes = 5;
	private Vector2 v_X_range_first;
	private Vector2 v_X_range_game;
	public Vector2 v_Y_range = new Vector2(-1.2f, -1.452f);

	private List<G21_Fish> m_free_fishes = new List<G21_Fish>();

	private float f_z = -1f;

	public override void Init () {
		base.Init();
		// Ranges come from the scene anchors: with anchors at x -5 and 5, the first fish appear
		// within -4.25..4.25, and later fish appear at exactly -6 or 6.
		v_X_range_first = new Vector2(Scene_Manager.insta.m_AnchorLeft.position.x * 0.85f, Scene_Manager.insta.m_AnchorRight.position.x * 0.85f);
		v_X_range_game = new Vector2(Scene_Manager.insta.m_AnchorLeft.position.x * 1.2f, Scene_Manager.insta.m_AnchorRight.position.x * 1.2f);
	}

	public override void Init_AtStart () {
		for (int i = 0; i < m_Fishes.Length; i++) {
			m_Fishes[i].Obj.SetActive(false);
		}
	}

	public override void Spawn () {
		FirstSpawn();
		StartCoroutine("IStartSpawn");
	}
	public void StopSpawn () {
		StopCoroutine("IStartSpawn");
	}
	private void FirstSpawn () {
		for (int i = 0; i < i_First_Fishes; i++) {
			SpawnFish(false);
		}
	}

	private IEnumerator IStartSpawn () {
		yield return new WaitForSeconds(Random.Range(v_Spawn_Time.x, v_Spawn_Time.y));
		SpawnFish(true);

		// Restarting itself by name makes an endless chain that StopCoroutine("IStartSpawn") can
		// end.
		StartCoroutine("IStartSpawn");
	}

	private void SpawnFish (bool _inGame) {
		// In-game fish start at one edge, picked by a coin toss; the first batch is spread across
		// the range.
		float _random_x = _inGame ? Random.value > .5f ? v_X_range_game.y : v_X_range_game.x : Random.Range(v_X_range_first.x, v_X_range_first.y);
		float _random_y = Random.Range(v_Y_range.x, v_Y_range.y);
		// Lower fish get a smaller z, so they draw in front of higher ones; e.g. y -1.2 gives z -1.12.
		float _random_z = f_z + _random_y * .1f;
		Vector3 _rand_position = new Vector3(_random_x, _random_y, _random_z);

		m_free_fishes.Clear();
		for (int i = 0; i < m_Fishes.Length; i++) {
			if (m_Fishes[i].Obj.activeSelf == false) {
				m_free_fishes.Add(m_Fishes[i]);
			}
		}
		if (m_free_fishes.Count > 0) {
			// Picks at random from inactive fish only; if every fish is active, nothing spawns
			// this tick.
			int _rand_index = Mathf.RoundToInt(Random.value * (m_free_fishes.Count - 1));
			m_free_fishes[_rand_index].Spawn(_rand_position);
		}
	}

	public override void Complite () {
		StopCoroutine("IStartSpawn");
	}
}
