/*
 * Animates one seed from a start point to an end point. Spawn places it with a random z rotation,
 * activates it and starts IMove. Over _time seconds, IMove lerps the position, spins the seed
 * through a random angle from v_AngleRange and sets alpha from curve_Alfa.
 */
using UnityEngine;
using System.Collections;

public class G31_Seed : GameObj_Base 
    {
        public SpriteRenderer m_Render;

        public AnimationCurve curve_Alfa;
        public Vector2 v_AngleRange = new Vector2(180.0f, 360.0f);

        public void Spawn(Vector3 _point1, Vector3 _point2, float _time)
            {
                transf.position = _point1;
                // The integer overload of Random.Range excludes its upper bound, so the start
                // angle is 0 to 358 degrees.
                transf.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, Random.Range(0, 359)));
                Obj.SetActive(true);
                StartCoroutine(IMove(_point1, _point2, _time));
            }

        IEnumerator IMove(Vector3 _point1, Vector3 _point2, float _time)
            {
                Quaternion rot1 = transf.localRotation;
                float _angle = Random.Range(v_AngleRange.x, v_AngleRange.y);

                Color col = m_Render.color;

                // t grows by deltaTime/_time per frame and ends just below 1, so the lines after
                // the loop set the exact final rotation, alpha and position. With _time 0, the
                // body runs once at t 0.
                for(float t = 0.0f; t < 1.0f; t += Time.deltaTime / _time)
                {
                    transf.localRotation = rot1 * Quaternion.Euler(new Vector3(0.0f, 0.0f, _angle * t));
                    col.a = curve_Alfa.Evaluate(t);
                    m_Render.color = col;
                    transf.position = Vector3.Lerp(_point1, _point2, t);
                    yield return null;
                }
                transf.localRotation = rot1 * Quaternion.Euler(new Vector3(0.0f, 0.0f, _angle));
                col.a = curve_Alfa.Evaluate(1.0f);
                m_Render.color = col;
                transf.position = _point2;
            }
    }
