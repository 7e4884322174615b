/*
 * Runs one level: a map zooms onto a leaf area, the hand (G12_Lapa) delivers items, and each taken
 * item spawns the next cutting line, leaf lines first and then timber lines. m_JobCounter chooses
 * the line. At 5 jobs the bananas fall and the view pans back; at 9 the view zooms out and the
 * next button appears. A sea drifts all the time, and wave objects are reused from a fixed pool.
 */
using UnityEngine;
using System.Collections;

public class Game_1_2_manager : Game_Manager {

	public Transform m_Map_tr;
	public Vector3 v_Map_start_pos = Vector3.one;
	public Vector3 v_Map_start_scale = Vector3.one;
	public Vector3 v_Map_leaf_pos;
	public Vector3 v_Map_leaf_scale = new Vector3(1.2f, 1.2f, 1.2f);
	public Vector2 v_Ortho_timer = new Vector2(1f, 1f);
	public Transform m_Sea;
	public Vector3 v_Sea_move_speed = new Vector3 (-0.2f, 0f, 0f);
	int i_frame_count;
	int i_frame_count_max = 50;
	public Transform[] m_Waves;
	float f_wave_x;
	/// <summary>
	/// Spacing in x between consecutive waves.
	/// </summary>
	float f_wave_delta_x = 5.55f;

	public G12_Lapa m_Lapa;
	public G12_Line[] m_Lines_Leaf;
	public G12_Leaf	m_Bananas;
	public G12_Line[] m_Lines_Timbers;

	public override void Init_AtStart ()
	{
		base.Init_AtStart ();
		m_Map_tr.localPosition = v_Map_start_pos;
		m_Map_tr.localScale = v_Map_start_scale;
		for (int i=0; i<m_Waves.Length; i++)
			m_Waves [i].gameObject.SetActive (false);
		f_wave_x = 0;
		m_Sea.localPosition = new Vector3 (0, -1f, 0);
		i_frame_count = 0;
		m_Lapa.DefaultAllItems ();
		// Two waves start at x 0 and -5.55.
		NewWave (); NewWave ();
		RandomizeLeafsLine ();
	}

	/// <summary>
	/// Makes five swaps between indices from Random.value scaled by length minus one and rounded,
	/// e.g. 0.6 with 5 lines gives 2.4 and slot 2; afterwards every leaf and timber line is hidden
	/// until spawned.
	/// </summary>
	void RandomizeLeafsLine(){
		G12_Line _line;
		for (int i=0; i < 5; i++) {
			int n1 = Mathf.RoundToInt(Random.value * (m_Lines_Leaf.Length-1));
			int n2 = Mathf.RoundToInt(Random.value * (m_Lines_Leaf.Length-1));
			_line = m_Lines_Leaf[n1]; m_Lines_Leaf[n1] = m_Lines_Leaf[n2]; m_Lines_Leaf[n2] = _line;
		}
		for (int i=0; i<m_Lines_Leaf.Length; i++)
			m_Lines_Leaf[i].Obj.SetActive(false);
		for (int i=0; i<m_Lines_Timbers.Length; i++)
			m_Lines_Timbers[i].Obj.SetActive(false);
	}

	public override void ActivateControl(){
		m_Playing = true;
		StartCoroutine("ILeafScale");
	}

	IEnumerator ILeafScale(){
		yield return new WaitForSeconds(v_Ortho_timer.x);
		for(float t = 0; t < 1f; t += Time.deltaTime / v_Ortho_timer.y){
			m_Map_tr.localPosition = Vector3.Lerp(v_Map_start_pos, v_Map_leaf_pos, t);
			m_Map_tr.localScale = Vector3.Lerp(v_Map_start_scale, v_Map_leaf_scale, t);
			yield return null;
		}
		m_Map_tr.localPosition = v_Map_leaf_pos;
		m_Map_tr.localScale = v_Map_leaf_scale;
		// The first NextItem starts at once because Init_AtStart parks the hand at state 3.
		m_Lapa.NextItem();
		Scene_Manager.insta.m_itemController.Initilization();
	}

	void LateUpdate(){
		m_Sea.localPosition += v_Sea_move_speed * Find.dt;
		i_frame_count ++;
		// Every 50 frames, the first active wave found past the right anchor is hidden and reused
		// through NewWave; at most one wave is reused per check.
		if (i_frame_count >= i_frame_count_max) {
			i_frame_count = 0;
			float x = Scene_Manager.insta.m_AnchorRight.position.x;
			for (int i=0; i<m_Waves.Length; i++) {
				if (m_Waves [i].gameObject.activeSelf) {
					if (m_Waves[i].position.x > x) {
						m_Waves[i].gameObject.SetActive(false);
						NewWave ();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Places the first inactive wave at f_wave_x and then moves f_wave_x left by 5.55, so waves
	/// line up at 0, -5.55, -11.1 and so on; if all waves are active, nothing changes.
	/// </summary>
	void NewWave(){
		for (int i=0; i<m_Waves.Length; i++) {
			if (!m_Waves [i].gameObject.activeSelf) {
				m_Waves [i].localPosition = new Vector3 (f_wave_x, 0, 0);
				m_Waves [i].gameObject.SetActive (true);
				f_wave_x -= f_wave_delta_x;
				break;
			}
		}
	}

	public override void Event1_On_Screen ()	//event after lapa get hand on
	{
		// The help finger appears only for the first job.
		if (m_JobCounter == 0) {
			Scene_Manager.insta.m_Fingers_manager.StartFinger(m_Help_Fingers[0]);
		}
	}

	public override void ItemTaken ()	//item taken by player
	{
		if (m_JobCounter >= 0 && m_JobCounter < m_Lines_Leaf.Length) {
			m_Lines_Leaf[m_JobCounter].Spawn();
			if(!m_Lapa.m_need_Item)
				m_Lapa.VerifyHandOff();
		}
		if (m_JobCounter >= m_Lines_Leaf.Length && m_JobCounter < m_Lines_Timbers.Length+m_Lines_Leaf.Length) {
			m_Lines_Timbers[m_JobCounter-m_Lines_Leaf.Length].Spawn();
			if(!m_Lapa.m_need_Item)
				m_Lapa.VerifyHandOff();
		}
	}

	public override void ItemFree ()	//player drop item
	{
		// Hides the line spawned for the current job, so the next take spawns it again.
		if (m_JobCounter >= 0 && m_JobCounter < m_Lines_Leaf.Length) {
			m_Lines_Leaf[m_JobCounter].Obj.SetActive(false);
		}
		if (m_JobCounter >= m_Lines_Leaf.Length && m_JobCounter < m_Lines_Timbers.Length+m_Lines_Leaf.Length) {
			m_Lines_Timbers[m_JobCounter-m_Lines_Leaf.Length].Obj.SetActive(false);
		}
	}

	public override void JobComplite ()		//player placed item
	{
		base.JobComplite ();
		// The counts 5 and 9 mark the end of the leaf jobs and of the timber jobs.
		if (m_JobCounter == 5) {
			StartCoroutine("IDealyedAllLeafsComplited");
		} else if (m_JobCounter == 9) {
			StartCoroutine("IDealyedAllTimbersComplited");
		}
	}

	IEnumerator IDealyedAllLeafsComplited(){
		m_Bananas.Complite();
		yield return new WaitForSeconds (0.5f);
		// The hand comes back in collecting mode; Taken handles the pickup.
		m_Lapa.GetHandOn (true);
		yield return new WaitForSeconds (2.75f);
		for(float t = 0f; t < 1f; t += Time.deltaTime / v_Ortho_timer.y){
			m_Map_tr.localPosition = Vector3.Lerp(v_Map_leaf_pos, v_Map_start_pos, t);
			yield return null;
		}
		m_Map_tr.localPosition = v_Map_start_pos;
		// If the hand is still out, the request waits until it reaches state 3.
		m_Lapa.NextItem ();
	}

	IEnumerator IDealyedAllTimbersComplited(){
		yield return new WaitForSeconds (0.5f);
		m_Lapa.GetHandOn (true);
		yield return new WaitForSeconds (1f);
		for(float t = 0f; t < 1f; t += Time.deltaTime / v_Ortho_timer.y){
			m_Map_tr.localScale = Vector3.Lerp(v_Map_leaf_scale, v_Map_start_scale, t);
			yield return null;
		}
		m_Map_tr.localScale = v_Map_start_scale;
		yield return new WaitForSeconds (1f);
		UI_Manager.insta.but_Next.GetOn ();
	}

	public override void NextButton ()
	{
		UI_Manager.insta.but_BackToMenu.GetAway ();
		UI_Manager.insta.but_Next.GetAway ();
		StartCoroutine (INextGameDelayed ());
	}

	IEnumerator INextGameDelayed(){
		yield return new WaitForSeconds (time_finish);
		// Waits time_finish before switching to the next game scene.
		Scene_Manager.insta.SwitchScene(gameObject, Scene_Manager.insta.m_Game_1_3);
	}

	public override void Taken ()
	{
		// Called when an item reaches the hand: the hand takes the item and then leaves.
		m_Lapa.TakeItem (true);
	}
}
