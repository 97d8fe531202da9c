using UnityEngine;

public class Star : MonoBehaviour 
{
    public float drawPositionOffset = 0.1f;

    Transform spawnLocation;
    Transform drawLocation;
    Transform target;

    bool active;
    bool fired;
    Bow bow;

    /**
     * Current distance from the target center
     **/
    public float distanceFromTarget;
    /** 
	 *	Maximum angle change that the wind
	 *	catch can make in degrees.
	 */
    public float maximumAngleChange = 25;
    public float maximumHorizontalDistance = 50;
    WindManager wind;    
    CameraChanger cameraChanger;

    /**
     * Time the camera waits after arrow hits 
     * before it moves back to the player
     **/
    public float maximumWaitTime = 3.0f; //max time wait
    float elaspedWaitTime;
    bool startWaitTimer;

    /**
     * Time the camera waits in seconds 
     * after a bonus round opportunity is missed. 
     * If you hit, I cancel the miss time.
     **/ 
    public float maximumMissTime = 3.0f;
    float elapsedMissTime;

    /**
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a bullseye
     **/
    public float bullseye = 0.1755f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 9 pointer.  
     **/
    public float s9 = 0.2343f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 8 pointer.  
     **/
    public float s8 = 0.3137f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 7 pointer.  
     **/
    public float s7 = 0.4019f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 6 pointer.  
     **/
    public float s6 = 0.4906f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 5 pointer.  
     **/
    public float s5 = 0.5849f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 4 pointer.  
     **/
    public float s4 = 0.6742f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 3 pointer.  
     **/
    public float s3 = 0.7698f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 2 pointer.  
     **/
    public float s2 = 0.8610f;

    /** 
     * Max horizontal distance from target in feet
     * for which an arrow in still considered a 
     * 1 pointer.  
     **/
    public float s1 = 0.9637f;

    Rigidbody rigid;

    void Awake () 
    {
        spawnLocation = GameObject.Find("StarSpawn").transform;
        drawLocation = GameObject.Find("ArrowDrawPoint").transform;
        target = GameObject.FindGameObjectWithTag("TargetCenter").transform;
        bow = (Bow)FindObjectOfType(typeof(Bow));
        wind = (WindManager)FindObjectOfType(typeof(WindManager));
        cameraChanger = (CameraChanger)FindObjectOfType(typeof(CameraChanger));
	}
	
	void Start () 
    {
        Messenger.AddListener("Fired",OnFired);
        rigid = rigidbody;
	}
    
    bool bonusArrow;
    public bool bonusScored;

	void Update () 
    {
        distanceFromTarget = Vector3.Distance(transform.position, target.position);
        if(!fired)
        {
            transform.position = Vector3.Lerp(spawnLocation.position,drawLocation.position,bow.drawn);
            transform.rotation = spawnLocation.rotation;
        }
        
        //shot ends after maximumWaitTime
        if(startWaitTimer)
        {
            if(GameManager.State == GameManager.GameState.Playing)
            {
                elaspedWaitTime+=Time.deltaTime;
            }
            if(elaspedWaitTime > maximumWaitTime)
            {
                Messenger.Broadcast("ArrowResetView");
                startWaitTimer = false;
                elaspedWaitTime = 0;
                cameraChanger.ChangeTo(0);
            }
        }

        //Extra Hard game missed time
        if(fired && bonusArrow && !bonusScored)
        {
            elapsedMissTime += Time.deltaTime;
            if(elapsedMissTime >= maximumMissTime)
            {
                Messenger.Broadcast("ShotScored",-1);
                Messenger.Broadcast("ArrowResetView");
                bonusScored=true;
                startWaitTimer = false;
                elaspedWaitTime = 0;
                elapsedMissTime=0;
                cameraChanger.ChangeTo(0);
            }
        }
	    
        //Ignore this if we aren't active (waiting to be fired)
        if(!active)
            return;

       
	}

    void FixedUpdate()
    {
        if(fired && active)
        {			
			rigidbody.AddForce(wind.velocity);
			            
			Quaternion rotOld = transform.rotation;
			rotOld.SetLookRotation(rigidbody.velocity);                                      
			rigidbody.rotation = rotOld;
			transform.rotation = rotOld;            
        }
    }
    
    void OnSpawned()
    {
        active = true;
        fired = false;
        rigidbody.isKinematic = false;
        transform.position = spawnLocation.position;
        transform.rotation = spawnLocation.rotation;
    }

    void OnFired()
    {    
        if(!active || fired)
            return;
        fired = true;

        //default forward (down the positive z axis)
        rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, bow.maxPower*bow.drawn*bow.powerPercentage));        
        bow.drawn= 0.0f;
        bow.drawnAmount = 0.0f;
    }

    void OnCollisionEnter(Collision c) 
    {
        //totally ignore collisions and movement after the arrow hits
		if(active)
        {
            startWaitTimer= true;
            rigid.isKinematic = true;
        	active = false;
           
            //score depending on horizontal distance from target
            float distance = Vector3.Distance(transform.position,target.position);
            string score = string.Empty;
            int finalScore = 0;
            if(distance <= bullseye)
            {
                score="10!";
                finalScore=10;
            }            
            else if(distance <= s9)
            {
                score="9!";
                finalScore= 9;
            }
            else if(distance <= s8)
            {
                score="8!";
                finalScore = 8;
            }
            else if(distance <= s7)
            {
                score="7!";
                finalScore= 7;
            }
            else if(distance <= s6)
            {
                score="6!";
                finalScore = 6;
            }
            else if(distance <= s5)
            {
                score="5!";
                finalScore = 5;
            }
            else if(distance <= s4)
            {
                finalScore = 4;
            }
            else if(distance <= s3)
            {
                finalScore = 3;
            }
            else if(distance <= s2)
            {
                finalScore = 2;
            }
            else if(distance <= s1)
            {
                finalScore = 1;
            }

            //BONUS
            if(!bonusArrow)
                Messenger.Broadcast("ShotScored",finalScore);

		}        
    }
}
