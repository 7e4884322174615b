/*
 * A carryable basket that hands out landing points. Init_AtStart copies m_Point2 into a working
 * pool and clears m_Childs, the list of items placed in the basket. Each GetPoint2 call takes a
 * random point from the pool and removes it, so placed items never share a spot until the next
 * reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class G33_Basket : G_Following_Item 
{
    public Transform m_Point0;
    public Transform[] m_Point2;
    private List<Transform> m_Points2list = new List<Transform>();
    public List<Transform> m_Childs = new List<Transform>();
    public override void Init_AtStart()
    {
        base.Init_AtStart();
        m_Childs.Clear();
        transf.rotation = Quaternion.identity;
        m_Points2list.Clear();
        for (int i = 0; i < m_Point2.Length; i++)
            m_Points2list.Add(m_Point2[i]);
    }
    public override void ItemCarriedOn()
    {
        base.ItemCarriedOn();
        b_Follow_to_resp = false;
        EnableCollider(true);
        Scene_Manager.insta.m_current_manager.Event1_On_Screen();
    }
    
    new void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        for (int i = 0; i < m_Point2.Length; i++)
            Gizmos.DrawWireSphere(m_Point2[i].position, 0.025f);
    }
    public Vector3 GetPoint2()
    {
        Vector3 v_back = Vector3.zero;
        // The index is Random.value scaled to Count-1 and rounded; with four points, 0.5 × 3 = 1.5
        // rounds to 2, and the end indices get half the chance of the middle ones. Callers must
        // not take more points than m_Point2 holds, because an empty pool gives no valid index.
        int v0 = Mathf.RoundToInt(Random.value * (m_Points2list.Count - 1));
        v_back = m_Points2list[v0].position;
        m_Points2list.RemoveAt(v0);
            return v_back;
    }


}
