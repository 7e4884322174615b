/*
 * Animates a thermometer that G22_2 uses to start the freezing. Spawn slides it on and then, over
 * f_time_scale seconds, scales the line, blends the colours and counts the "-" text from one end
 * of v_Text_Range to the other. When the animation ends, it shows m_minus40, pulses the text and
 * reports completion to the game manager. Complite only slides it away.
 */
using UnityEngine;
using System.Collections;

public class G22_Termometr : GameObj_Base {
	public float f_time_scale = 2;

	public UI_Button_Move m_UI_Move;

	public TextMesh m_Text;
	public Vector2 v_Text_Range;
	public Vector2 v_Text_Y_pos;
	public TimeScale m_TextScale;

	public Transform m_Line;
	public SpriteRenderer m_Render;
	public Vector2 v_Scale_Range;
	public Color m_Color_start;
	public Color m_Color_end;
	public Color m_Color_40;
	public GameObject m_minus40;

	public Game_Manager m_game_manager;
	public AudioClip a_Temperature_down;

	public override void Init_AtStart () {
		m_UI_Move.Init_AtStart();
		m_Render.color = m_Color_start;
		m_Text.color = m_Color_start;
		// The text always carries a leading minus; the range holds magnitudes, rounded to whole
		// numbers.
		m_Text.text = "-" + Mathf.RoundToInt(v_Text_Range.x);
		m_Text.transform.localPosition = new Vector3(m_Text.transform.localPosition.x, v_Text_Y_pos.x, m_Text.transform.localPosition.z);
		m_Line.localScale = new Vector3(m_Line.localScale.x, v_Scale_Range.x, m_Line.localScale.z);
		m_minus40.SetActive(false);
	}

	public override void Spawn () {
		// The coroutine is started by name, so StopCoroutine("ISetScale") would be able to cancel
		// it.
		StartCoroutine("ISetScale");
	}

	public override void Complite () {
		m_UI_Move.GetAway();
	}

	private IEnumerator ISetScale () {
		m_UI_Move.GetOn();
		// Waits out the slide-in plus half a second, so the scale only begins once the thermometer
		// is in place.
		yield return new WaitForSeconds(m_UI_Move.f_MoveTime.x + .5f);

		float scale1 = v_Scale_Range.x;
		float scale2 = v_Scale_Range.y;

		SoundManager.insta.PlaySound(a_Temperature_down, this);

		// Step is deltaTime / f_time_scale, so the default 2 makes the sweep last about two
		// seconds.
		for (float t = 0; t < 1; t += Time.deltaTime / f_time_scale) {
			m_Line.localScale = new Vector3(m_Line.localScale.x, Mathf.Lerp(scale1, scale2, t), m_Line.localScale.z);
			m_Render.color = Color.Lerp(m_Color_start, m_Color_end, t);
			m_Text.color = Color.Lerp(m_Color_start, m_Color_40, t);
			// E.g. a range of (0, 40) shows "-20" halfway through.
			m_Text.text = "-" + Mathf.RoundToInt(Mathf.Lerp(v_Text_Range.x, v_Text_Range.y, t));
			m_Text.transform.localPosition = new Vector3(m_Text.transform.localPosition.x, Mathf.Lerp(v_Text_Y_pos.x, v_Text_Y_pos.y, t), m_Text.transform.localPosition.z);

			yield return null;
		}
		// The loop exits with t just below 1, so every value is snapped to its end.
		m_Line.localScale = new Vector3(m_Line.localScale.x, scale2, m_Line.localScale.z);
		m_Render.color = m_Color_end;
		m_Text.color = m_Color_40;
		m_Text.text = "-" + Mathf.RoundToInt(v_Text_Range.y);
		m_minus40.SetActive(true);
		m_Text.transform.localPosition = new Vector3(m_Text.transform.localPosition.x, v_Text_Y_pos.y, m_Text.transform.localPosition.z);

		m_TextScale.StartScale();

		yield return new WaitForSeconds(1);

		// This call starts the freezing in the game manager.
		m_game_manager.Complite("Thermo", true);
	}
}
