/*
 * Animates one wheel of a car owned by the local client and shares its rotation over Photon. In
 * Update, a component with nb 0 steers the wheel with horizontal input (rot_r); any other value
 * spins it from the first WheelCollider's rpm (anim_r). OnPhotonSerializeView sends the owner's
 * rotation, and remote copies set theirs to it directly, without smoothing.
 */
using UnityEngine;


using ExitGames.Client.Photon;


public class Anim_roue : Photon.MonoBehaviour
{
    int rot;
    int max_rot;
    private Quaternion correctPlayerRot;

    public WheelCollider[] cars_w;
    public int nb;
    
    private float v;
    private float timer;
    private float wait;
    private float dir;
    private float v_rot;
    #region UNITY

    /// <summary>
    /// Sends this wheel's rotation when owned, reads and applies it otherwise.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(transform.rotation);
        }
        else
        {
            //Network player, receive data
            this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
            transform.rotation = this.correctPlayerRot;
        }
    }

    void Start()
    {
        // Steering stops at 15 steps of 2 degrees, which is 30 degrees either way.
        max_rot = 15;
        timer=Time.time;
        dir = 1.0f;
        v_rot = 5.0f;
    }

    void anim_r()
    {
        // Speed of wheel 0 is circumference times rpm times 60, divided by 1000; radius 0.5 at 100
        // rpm gives about 18.85, which is rounded to 19 below.
        v = 2 * Mathf.PI * cars_w[0].radius * cars_w[0].rpm * 60 / 1000;
        if(v>0)
            dir =-1;
        else
            dir = 1;
        v = Mathf.Round(v);
        
        if(v<0)
            v *=-1;
        
        // The faster the wheel turns, the shorter the pause between 5-degree steps: at 19 the
        // pause is about 0.005 s, and a stopped wheel gets wait 0, so it does not spin.
        if(v!=0)
            wait=0.1f/v;
        else
            wait=0;
        
        if(wait!=0 && Time.time-timer>wait)
        {
            // roueArr turns about its local z axis; every other wheel turns about x.
            if(name=="roueArr")
                transform.Rotate (0, 0, v_rot*dir);
            else
                transform.Rotate (v_rot*-dir, 0, 0);
            timer=Time.time;
        }
    }

    void rot_r()
    {
        if((Input.GetAxis ("Horizontal")>0)&&rot<max_rot)
        {    
            transform.Rotate (0,2,0);
            rot+=1;
        }
        else if((Input.GetAxis ("Horizontal")<0)&&rot>-max_rot)
        {
            transform.Rotate (0,-2,0);
            rot-=1;
        }
        else if(Input.GetAxis ("Horizontal")==0)
        {
            // With no input, the wheel moves back one 2-degree step per frame toward straight.
            if(rot>0)
            {
                transform.Rotate (0,-2,0);
                rot-=1;
            }
            else if(rot<0)
            {
                transform.Rotate (0,2,0);
                rot+=1;
            }
        }
    }
  
    void Update()
    {
        if (photonView.isMine)
        {
            if(nb==0)
                rot_r ();
            else
                anim_r ();
        }
    }
    #endregion
}
