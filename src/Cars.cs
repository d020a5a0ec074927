/*
 * Drives one race car in one of three modes, chosen each frame in Update. A local or solo human
 * car reads keys to steer, brake, accelerate and respawn; an AI car follows waypoints with a
 * NavMeshAgent; any other copy lerps toward the pose received through Photon. Every tenth
 * LateUpdate, each car ranks itself against all objects tagged Car by lap, checkpoint and distance
 * to the next checkpoint, and the human player's rank is shown on screen. Reaching NbrLaps turns
 * the human car into an AI car and fills the finish board.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cars : Photon.MonoBehaviour {
    
    public Text vitesse;
    /// <summary>
    /// Speed bound, in the same units as v, past which drive torque and push force are cut.
    /// </summary>
    public float v_max;
    public WheelCollider[] cars_w;
    public Rigidbody R_voiture;
    
    /// <summary>
    /// Set to 50 in Start; it scales the motor torque and every push force.
    /// </summary>
    private float speed;
    private float rot;
    /// <summary>
    /// Signed, rounded speed of wheel 0, recomputed each frame for the human car.
    /// </summary>
    private float v;


    public bool SoloPlay;
    /// Only ia working
    public bool IsIa;
    private GameObject  PathIa;
    private NavMeshAgent    agent;
    private Transform[] pointPath;
    /// <summary>
    /// Index 0 of pointPath holds the IaPath object itself, so waypoints start at 1.
    /// </summary>
    private int destPoint = 1;
    /// Ranking
    public int Position;
    /// <summary>
    /// Same layout as pointPath: CheckPoint[0] is the PlayerPosition object, and checkpoints start
    /// at 1.
    /// </summary>
    public int CurrentCheckPoint = 1;
    private Transform[] CheckPoint;
    private GameObject[]    OtherCar;
    public float    DistanceCheckPoint;
    /// Race info
    public int Turn;
    public int NbrLaps = 3;
    private Text    Score;
    private GameObject  PanelScoreFinish;
    /// Network Loading
    private int UpdatePositionTime;
    private Vector3 correctPlayerPos = Vector3.zero; //We lerp towards this
    private Quaternion correctPlayerRot = Quaternion.identity; //We lerp towards this

    void GotoNextPoint()
    {
        // Returns if no points have been set up
        if (pointPath.Length - 1 == 0)
            return;
        
        Debug.Log("Dest : " + destPoint);
        // Randomly targets destPoint or the one after it (rank 0 or 1), then advances by two; at the
        // last waypoint there is none after it, so it targets that waypoint itself.
        int rank = Random.Range(0,2);
        if (rank + destPoint > pointPath.Length - 1)
        {
            Debug.Log("Point : " + destPoint);
            Debug.Log("Position " + pointPath[destPoint].position);
            agent.destination = pointPath[destPoint].position;
        }
        else{
            Debug.Log("Point : " + destPoint + "  srand " + rank);
            Debug.Log("Position " + pointPath[destPoint + rank].position);
            agent.destination = pointPath[destPoint + rank].position;
        }
        // Advances by two and skips index 0 on wrap: with 6 entries, 4 goes to 6 % 6 = 0 and then
        // to 1, and 5 goes to 1.
        destPoint = (destPoint + 2) % pointPath.Length;
        if (destPoint == 0)
            destPoint = 1;
        Debug.Log("Despoint end:" + destPoint);
    }
    /// <summary>
    /// Puts the car back under the physics engine, so forces move it and it collides again.
    /// </summary>
    void    EnableRagdoll()
    {
        R_voiture.isKinematic = false;
        R_voiture.detectCollisions = true;
    }
    /// <summary>
    /// Takes the rigidbody out of the simulation and leaves its movement to the NavMeshAgent.
    /// </summary>
    void    DisableRagdoll()
    {
        R_voiture.isKinematic = true;
        R_voiture.detectCollisions = false;
    }
    void Start () {
        agent = GetComponent<NavMeshAgent>();
        // Human cars may have no NavMeshAgent, hence the null check.
        if (agent != null)
        {
            agent.autoTraverseOffMeshLink = false;
        }        
        if (SoloPlay == true)
        {
            // In solo play the finish board must exist, because it is hidden here without a null
            // check.
            transform.Find("Camera").gameObject.SetActive(true);
            /// Ranking
            PanelScoreFinish = GameObject.Find("Canvas/Finish");
            PanelScoreFinish.SetActive(false);
        }
        else{
            if (photonView.isMine == true)
            {
                transform.Find("Camera").gameObject.SetActive(true);
                // The waiting room has no finish board.
                PanelScoreFinish = GameObject.Find("Canvas/Finish");
                if (PanelScoreFinish)
                    PanelScoreFinish.SetActive(false);
            }
            // The viewID suffix gives each network copy a distinct name, which the ranking loop
            // uses to skip the car itself.
            gameObject.name = gameObject.name + photonView.viewID;
        }
        speed = 50;

        if (IsIa == true)
        { 
            DisableRagdoll();
            PathIa = GameObject.Find("IaPath");
            agent.enabled = true;
            agent.autoTraverseOffMeshLink = true;
            agent.autoBraking = false;
            // GetComponentsInChildren also returns IaPath itself, so the array holds IaPath plus
            // its direct children; waypoints must have no children of their own, or the copy runs
            // past the end.
            pointPath = new Transform[PathIa.transform.childCount + 1];
            Transform[] PathList = PathIa.GetComponentsInChildren<Transform>();
            for (int i = 0; i < PathList.Length; i++)
            {
                pointPath[i] = PathList[i];
            }
            GotoNextPoint();
        }
        else{
            if (GameObject.Find("TextPosition"))
            {
                Score = GameObject.Find("TextPosition").GetComponent<Text>();

            }
            // Lowering the center of mass 0.9 units below the origin makes the car harder to roll
            // over.
            R_voiture.centerOfMass = new Vector3(0, -0.9f ,0);
        }
        if (GameObject.Find("PlayerPosition"))
        {
            GameObject MiseDepart = GameObject.Find("PlayerPosition");
            CheckPoint = new Transform[MiseDepart.transform.childCount + 1];
            Transform[] CheckList = MiseDepart.GetComponentsInChildren<Transform>();
            for(int i = 0; i < CheckList.Length; i++)
            {
                CheckPoint[i] = CheckList[i];
            }
        }
    }    

    /// <summary>
    /// Position and then rotation are written and read in that order; received values are only
    /// stored here and are applied by the lerp in Update.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
        }
        else
        {
            //Network player, receive data
            this.correctPlayerPos = (Vector3)stream.ReceiveNext();
            this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
        }
    }

    void ft_stop_car()
    {
        // Braking pushes against v: Space gives speed × 500 = 25000 force units, and coasting with
        // no throttle gives 15000; both need |v| above 2.
        if (Input.GetKey(KeyCode.Space) && v > 2)
        {
            cars_w[0].attachedRigidbody.AddForce(transform.forward * speed * -500);
        }
        else if (Input.GetKey(KeyCode.Space) && v < -2)
        {
            cars_w[0].attachedRigidbody.AddForce(transform.forward * speed * 500);
        }
        else if (Input.GetAxis("Vertical") == 0 && v > 2)
        {   
            cars_w[0].attachedRigidbody.AddForce(transform.forward * speed * -300);
        }
        else if (Input.GetAxis("Vertical") == 0 && v < -2)
        {
            cars_w[0].attachedRigidbody.AddForce(transform.forward * speed * 300);
        }
        else if (Input.GetAxis("Vertical") == 0 && v > -2 && v < 2)
        {
            cars_w[0].brakeTorque = 300;
            cars_w[1].brakeTorque = 300;
        }
    }
    void ft_move_cars()
    {
        // Left Shift widens the steering limit from 5 to 15 degrees.
        if (Input.GetKey(KeyCode.LeftShift) == true)
        {
            rot = 15;
        }
        else {
            rot = 5;
        }
        // Turn Wheels
        cars_w[0].steerAngle = rot * Input.GetAxis("Horizontal");
        cars_w[1].steerAngle = rot * Input.GetAxis("Horizontal");
        // Stop Cars
        ft_stop_car();
        // Move Cars
        if (Input.GetKey(KeyCode.Space) == false)
        {
            // Drive runs only while |v| is under v_max. At full throttle, the wheels get torque 50
            // and the body gets 50 × 200 = 10000 force forward; above the bound, torque is zeroed
            // and the car coasts.
            if (v < v_max  && v > -v_max)
            {
                cars_w[0].motorTorque = speed * Input.GetAxis("Vertical");
                cars_w[1].motorTorque = speed * Input.GetAxis("Vertical");
                R_voiture.AddForce(transform.forward * speed * Input.GetAxis("Vertical") * 200);
            }
            else
            {
                cars_w[0].motorTorque = 0;
                cars_w[1].motorTorque = 0;
            }
        }
    }

    void ft_respawn()
    {
        // Teleports the car to the current checkpoint, 0.5 higher and facing that checkpoint's
        // forward direction; the body is kinematic while its transform is set.
        if (Input.GetKeyDown(KeyCode.R) == true)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            GameObject PlayerPosition = CheckPoint[CurrentCheckPoint].gameObject;
            Debug.Log(PlayerPosition.name + " : " + PlayerPosition.transform.position + " : " + PlayerPosition.transform.rotation.y);
            transform.position = new Vector3(PlayerPosition.transform.position.x, PlayerPosition.transform.position.y + 0.5f, PlayerPosition.transform.position.z);
            transform.rotation = Quaternion.LookRotation(PlayerPosition.transform.forward);
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    /// <summary>
    /// Runs from Update when Turn equals NbrLaps. Setting IsIa sends Update to the AI branch from
    /// then on, so this runs once; the finish board must exist.
    /// </summary>
    void LevelEnding()
    {
                            /// IA BEGINS ///
        SoloPlay = false;
        IsIa = true;
        DisableRagdoll();
        PathIa = GameObject.Find("IaPath");
        agent.enabled = true;
        agent.autoTraverseOffMeshLink = true;
        agent.autoBraking = false;
        pointPath = new Transform[PathIa.transform.childCount + 1];
        Transform[] PathList = PathIa.GetComponentsInChildren<Transform>();
        for (int i = 0; i < PathList.Length; i++)
        {
            pointPath[i] = PathList[i];
        }
        GotoNextPoint();
        
                            /// SCORE ///
        PanelScoreFinish.SetActive(true);
        Text[] ScoreChar = PanelScoreFinish.transform.GetChild(0).GetComponentsInChildren<Text>();
        
        // OtherCar includes this car too, so its own name is written as well. Each name must
        // contain '(', and the text before it goes into the row at that car's Position.
        foreach (GameObject Car in OtherCar)
        {
            Text BoardScore = ScoreChar[Car.GetComponent<Cars>().Position - 1];
            BoardScore.text = BoardScore.text + "\t" + Car.name.Substring(0,Car.name.IndexOf('('));
        }
        // The player's own row is coloured green.
        ScoreChar[Position - 1].color = Color.green;


    }

    void    UpdatePosition()
    {
        // Past the last checkpoint, the next target wraps to CheckPoint[1]: with 6 entries and
        // CurrentCheckPoint 5, 6 > 5 picks index 1.
        if (CurrentCheckPoint + 1 > CheckPoint.Length - 1)
        {
            DistanceCheckPoint = Vector3.Distance(CheckPoint[1].position, transform.position);
        }
        else
        {   
            DistanceCheckPoint = Vector3.Distance(CheckPoint[CurrentCheckPoint + 1].position, transform.position);
        }
    }

    void DisplayPosition()
    {
        Score.text = Position.ToString();
    }

    void    Update()
    {
         if ((photonView.isMine == true || SoloPlay == true) && IsIa == false) //is mine
        {
            // Same speed formula as the wheel animation: 2π × radius × rpm × 60 / 1000.
            v = 2 * Mathf.PI * cars_w[0].radius * cars_w[0].rpm * 60 / 1000;
            v = Mathf.Round(v);
            
            ft_respawn();
            if (Turn == NbrLaps)
            {
                LevelEnding();
            }
            // No input is applied unless all four wheels touch the ground.
            if (cars_w[0].isGrounded == true && cars_w[1].isGrounded == true && cars_w[2].isGrounded == true && cars_w[3].isGrounded == true)
            {
                ft_move_cars();
            }
        }
        else if (IsIa == true)
        {
            // Within 12 units of the waypoint, physics takes over; within 3, the agent is
            // retargeted and the rigidbody is frozen again.
            if (agent.remainingDistance < 12)
            {
                EnableRagdoll();
            }
            if (agent.remainingDistance < 3 )
            {
                GotoNextPoint();
                DisableRagdoll();
            }
        }
        else
        {
            // Each frame closes a fraction deltaTime × 5 of the gap, which is about 8% at 60
            // frames per second.
            transform.position = Vector3.Lerp(transform.position, this.correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, this.correctPlayerRot, Time.deltaTime * 5);
        }
    }

    void    LateUpdate()
    {
        // Update Position; the list is taken again on each ranking tick, so cars spawned later
        // are ranked too.
        if (OtherCar == null || UpdatePositionTime % 10 == 0)
            OtherCar = GameObject.FindGameObjectsWithTag("Car");
        if (OtherCar != null && CheckPoint != null)
        {
            if (UpdatePositionTime % 10 == 0)
            {
                UpdatePosition();
                // Rank is 1 plus one for each other car ahead: on a later lap, on the same lap
                // past a later checkpoint, or at the same checkpoint and nearer the next one.
                // Equal distances give equal ranks, and other cars' distances come from their own
                // latest tick.
                Position = 1;
                for(int i = 0; i < OtherCar.Length; i++)
                {
                    if (gameObject.name != OtherCar[i].name && OtherCar[i].GetComponent<Cars>().Turn >= Turn)
                    {
                        if (OtherCar[i].GetComponent<Cars>().Turn > Turn)
                        {
                            Position = Position + 1;
                        }
                        else if (OtherCar[i].GetComponent<Cars>().CurrentCheckPoint >= CurrentCheckPoint)
                        {
                            if(OtherCar[i].GetComponent<Cars>().CurrentCheckPoint > CurrentCheckPoint)
                            {
                                Position = Position + 1;
                            }
                            else if(OtherCar[i].GetComponent<Cars>().DistanceCheckPoint < DistanceCheckPoint)
                            {
                                // Car is nearer from CheckPoint
                                Position = Position + 1;
                            }

                        }
                    }
                }
                if (IsIa == false)
                {
                    if (photonView.isMine == true || SoloPlay == true)
                    {
                        DisplayPosition();
                    }
                }
            }
            // Counts only while checkpoints exist, so the first tick ranks at once.
            UpdatePositionTime = UpdatePositionTime + 1;
        }
    }
}
