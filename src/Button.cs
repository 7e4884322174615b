/*
 * Plays a press animation on mh_trans when a left click's ray (up to 20 units) hits a collider
 * tagged butAds, then requests the disableads purchase. A static flag shared by every instance
 * drops further clicks until that sequence ends.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour 
{
	private static bool m_isBlock = false;
	
	[SerializeField]
	private AnimationCurve mac_butScale;
	[SerializeField]
	protected Transform mh_trans;
	private RaycastHit m_hit;

	public void Click()
	{
		if (m_isBlock == false)
		{
			m_isBlock = true;
			StartCoroutine("IEClick");
		}
	}

	protected virtual IEnumerator IEClick()
	{
		float _step = 0.0f;
		while (_step < 1.0f) 
		{
			// At 3.4 per second the curve is sampled for about 0.29 s, roughly 18 frames at 60
			// fps.
			_step += Time.deltaTime * 3.4f;
			
			mh_trans.localScale = new Vector3(mac_butScale.Evaluate(_step), mac_butScale.Evaluate(_step),1.0f);
			
			yield return null;
		}
		YPurchase.getInstance.BuyNonConsumable(YPurchase.NonConsumable.disableads);
		
		m_isBlock = false;
	}

	void Update()
	{
		// Hides this button once ads are off, whether bought now or restored at launch.
		Scene_Manager.insta.Check_Purchased();

		if (Input.GetMouseButtonDown (0)) {
			Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (_ray, out m_hit, 20.0f)) {
				if (m_hit.collider.CompareTag("butAds"))
				{
					Click();
				}
			}
		}
	}
}
