using UnityEngine;

/// <summary>
/// Moves a set of cloud transforms at a constant speed and wraps each one to the opposite edge once
/// it passes the last.
/// </summary>
public class Cloud_Mass_Mover : GameObj_Base
{
    public bool b_Autostart;

    public Transform[] m_Clouds;

    public Vector3 f_move_speed = Vector3.right;


    private bool b_FromLeft_To_Right;

    private float f_X_left;

    private float f_X_right;

    public Cloud_Mass_Mover()
    {

    }//end of constructor Cloud_Mass_Mover

    public override void Init()
    {
        base.Init();

        this.m_enabled = true;

        // The direction is fixed at Init, so changing f_move_speed.x sign later leaves the wrap
        // check on the wrong edge.
        this.b_FromLeft_To_Right = this.f_move_speed.x > 0 ? true : false;

        // Edges sit 15% beyond the screen anchors, so clouds wrap out of view; for an anchor at x
        // = -10 the left edge is -11.5.
        f_X_left = Scene_Manager.insta.m_AnchorLeft.position.x * 1.15f;
        f_X_right = Scene_Manager.insta.m_AnchorRight.position.x * 1.15f;

    }//end of public override void Init()

    public override void Init_AtStart()
    {
        // Spreads clouds evenly across the span; with a span of 23 and 4 clouds they land at
        // -5.75, 0, 5.75 and 11.5 from the left edge.
        float _size = f_X_right - f_X_left;
        // An empty m_Clouds array divides by zero here, though the loop below then does nothing.
        float _include = _size / this.m_Clouds.Length;


        for( int i = 0; i < this.m_Clouds.Length; i++ )
        {
            this.m_Clouds[ i ].position = new Vector3( f_X_left + (i + 1) * _include, this.m_Clouds[ i ].position.y, this.m_Clouds[ i ].position.z );
        }//end of for( int i = 0; i < this.m_Clouds.Length; i++ )

        // Init sets m_enabled true only so that setup runs; here it falls back to b_Autostart.
        this.m_enabled = b_Autostart;
    }//end of public override void Init_AtStart()

    private void LateUpdate()
    {
        if( this.m_enabled )
        {
            for( int i = 0; i < this.m_Clouds.Length; i++ )
            {
                this.m_Clouds[ i ].position += this.f_move_speed * Time.deltaTime;

                if( this.b_FromLeft_To_Right )
                {
                    if( this.m_Clouds[ i ].position.x >= f_X_right )
                    {
                        this.m_Clouds[ i ].position = new Vector3( f_X_left, this.m_Clouds[ i ].position.y, this.m_Clouds[ i ].position.z );
                    }
                }


                if( !this.b_FromLeft_To_Right )
                {
                    if( this.m_Clouds[ i ].position.x <= f_X_left )
                    {
                        this.m_Clouds[ i ].position = new Vector3( f_X_right, this.m_Clouds[ i ].position.y, this.m_Clouds[ i ].position.z );
                    }
                }//end of if( !this.b_FromLeft_To_Right )
            }//end of for( int i = 0; i < this.m_Clouds.Length; i++ )
        }
    }//end of private void LateUpdate()

}//end of public class Cloud_Mass_Mover : GameObj_Base
