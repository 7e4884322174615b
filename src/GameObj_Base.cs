using UnityEngine;

/// <summary>
/// Base of the scene scripts. Scene_Manager calls Init once at launch for every collected object,
/// inactive ones too, so the cached references are set there rather than in Awake; Init_AtStart
/// resets the object each time its scene is entered.
/// </summary>
public class GameObj_Base : MonoBehaviour
{
	[HideInInspector]
	public Transform transf;
	[HideInInspector]
	public GameObject Obj;
	/// <summary>
	/// The parent the object had at Init, so objects moved elsewhere can be put back.
	/// </summary>
	[HideInInspector]
	public Transform m_parent;
	public Vector3 m_Offset;
	[HideInInspector]
	public bool m_enabled;

	public virtual void Init()
	{
		transf = transform;
		Obj = gameObject;
		m_parent = transf.parent;
	}

	public virtual void Init_AtStart() { }

	public virtual void Spawn() { }

	public virtual void Spawn(Vector2 _pos) { }

	// A Vector3 argument binds here rather than to a Vector2 override, so it is handed on.
	public virtual void Spawn(Vector3 _pos)
	{
		Spawn((Vector2)_pos);
	}

	public virtual void Touched() { }

	public virtual void Complite() { }

	public virtual void Complite(int _value) { }
}
