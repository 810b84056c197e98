using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives a rear-wheel-drive car from keyboard or on-screen buttons, runs flip scoring, wreck
/// detection, pause and restart, and stores level progress in PlayerPrefs.
/// </summary>
public class carController : MonoBehaviour {
	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public WheelCollider wheelBL;
	public WheelCollider wheelBR;

	public Transform wheelFLTrans;
	public Transform wheelFRTrans;
	public Transform wheelBLTrans;
	public Transform wheelBRTrans;
		
	public float maxTorque = 35;
	public float deceleration = 35;
	public float currentSpeed = 150;
	public float topSpeed = 350;
	public float maxBrakeTorque = 100;

	public bool brake =false;
	
	//friction variables
	float sidewaysFriction;
	float forwardFriction;
	float slipSidewaysFriction;
	float slipForwardFriction;

	//avoid this variable
	int countFollows ;
	bool forward;
	bool backward;
	public GameObject car;
	public float gravity;//made this public to allow user to change value
	public Vector3 centreOfMass;//made this public to allow user to change value

	public bool isPause = false;
	public GameObject myCanvas;					//reference to the play canvas with the score and the time
	public GameObject pauseCanvas;						//reference to the pause canvas

	public GameObject loadingCanvas;


	SoundManager soundManager = new SoundManager();

	public int levelNo;

	private bool backPressEnabled = true;

	public GameObject helpArrow;
	public bool onGround = false;
	public bool doFlip = false;
	private float lastRot;
	private bool flipped;

	public GameObject points;

	//part of the loading bar 
	public Slider loadingBar;
	public bool levelSelected;
	private int frames;

	//sounds
	private AudioSource audio;
	public AudioClip crash;
	public AudioClip gamePlay;
	public AudioClip engine;
	public AudioClip engineIdle;
	public AudioClip applause;
	public Camera cam;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		AdMob.StopAdMob();
		print (Application.loadedLevelName);
		setUpAudio();
		// Physics.gravity is global, so this value stays in force for later scenes too.
		Physics.gravity=new Vector3(0,-30,0);//sets gravity to the new value -30

		countFollows = 0;
		// Overwrites any value set in the inspector; FixedUpdate then applies this value every
		// physics step.
		centreOfMass = new Vector3(-14.3f, -0.8f, 0.2f);//sets default centre of mass
		setValues();
		//changes back wheels brake torque from 0 to the value of the public variable braketorque
		wheelBR.brakeTorque = maxBrakeTorque;
		wheelBL.brakeTorque = maxBrakeTorque;

		forward = backward = false;
		isPause = false;
		//sets correct set of buttons active
		myCanvas.SetActive (true);
		pauseCanvas.SetActive (false);
		onGround = true;
		doFlip = false;
		lastRot = 1;
		flipped = false;
		points.SetActive (false);
		setUpLoadingBar ();

		if(levelNo<=2){
			helpArrow.SetActive(false);
		}
	}


	void Awake(){
		// Runs before Start, so the failed scene can reload this level by name through
		// levelManager.
		levelManager.setLastLevel (Application.loadedLevelName);
	}

	/// <summary>
	/// Stores the normal stiffness before any slip is applied, so setSlip can restore it; must run
	/// before the first brake or release.
	/// </summary>
	void setValues(){
		//gets the values of forward and sideways friction for the wheels
		forwardFriction = wheelBR.forwardFriction.stiffness;
		sidewaysFriction = wheelBR.sidewaysFriction.stiffness;
		slipForwardFriction = 0.04f;
		slipSidewaysFriction = 0.08f;
	}

	void FixedUpdate(){
		//sets center of mass of the car to the value of the public variable 
		car.rigidbody.centerOfMass = centreOfMass;
	}

	void keyboard(){
		// Keyboard drive is rear-wheel only, with steering limited to 8 degrees each way.
		wheelBR.motorTorque=maxTorque*Input.GetAxis("Vertical");
		wheelBL.motorTorque=maxTorque*Input.GetAxis("Vertical");
		wheelFL.steerAngle=8*Input.GetAxis("Horizontal");
		wheelFR.steerAngle=8*Input.GetAxis("Horizontal");
		handBrake();
	}
	

	// Update is called once per frame
	void Update () {

		// Restarts the gameplay clip whenever the source falls silent, so crash or applause clips
		// play once and then hand back to the music.
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1 && !GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource>().clip = gamePlay;
			GetComponent<AudioSource>().volume = 1.0f;
			GetComponent<AudioSource>().Play();
		}

		if(!onGround&&doFlip){
			// Spins 450 degrees per second about the car's left axis while airborne with flip
			// held.
			transform.Rotate(Vector3.left * 450 * Time.deltaTime);
			Quaternion rotation = transform.rotation;

			// The quaternion w changes sign once every full turn, so a sign change marks one
			// completed flip and queues a scoring check.
			if(lastRot * rotation.w < 0){
				//points for a succesful landing
				StartCoroutine(checkIfLandingSuccess());
			}
			lastRot = rotation.w;
		}

		if(Input.GetKeyDown(KeyCode.Escape)){//checks if current actvie button is the escape button 
			if(!isPause){
				// A tiny timescale rather than zero keeps time-based code crawling instead of
				// halted.
				Time.timeScale=0.00001f;
				AdMob.StartAdMob();
				showPauseAd();
				myCanvas.SetActive(false);
				pauseCanvas.SetActive(true);
				cam.audio.Stop();
				isPause = true;
			}else if(isPause){
				if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
					cam.audio.Play();
				}
				AdMob.StopAdMob();
				Time.timeScale=1;
				myCanvas.SetActive(true);
				pauseCanvas.SetActive(false);
				isPause = false;
			}
		}

		rotateWheels ();
		turnWheels ();

		checkIfUpsideDown ();
		animateLoading ();
	}

	/// <summary>
	/// Adds 30 to the bar every 50 frames once restart sets levelSelected, so the speed depends on
	/// frame rate.
	/// </summary>
	void animateLoading(){
		if (levelSelected) {
			print(loadingBar.value);
			if((frames%50)==0){
				loadingBar.value += 30;
			}
		}
		frames++;
	}

	void setUpLoadingBar(){
		frames=0;
		loadingBar.value = 0;
		levelSelected = false;
	}

    /// <summary>
    /// Called from on-screen buttons with 1 or -1; any other value leaves the direction flags
    /// unchanged but still applies torque scaled by that value.
    /// </summary>
    public void verticalInput(int direction)
    {
		if (direction == 1) {
			forward=true;
			backward=false;
		} else if (direction == -1) {
			forward=false;
			backward=true;
		}
		brakes(0);
        // Derived from rear wheel rpm: 100 rpm gives 6*100*60/100 = 360.
        currentSpeed =6* wheelBL.rpm * 60 / 100;
        currentSpeed = Mathf.Round(currentSpeed);


        float speedFactor =0.8f;
        wheelBR.motorTorque = maxTorque * direction * speedFactor;
        wheelBL.motorTorque = maxTorque * direction * speedFactor;
    }

    public void decelerate()
    {
		try{
        	wheelBR.brakeTorque = deceleration*0.8f;
        	wheelBL.brakeTorque = deceleration*0.8f;
		}catch (MissingReferenceException ex) { 
			print ("exception: " + ex);
                } 	
    }

    /// <summary>
    /// Steering also reapplies drive at a fifth of max torque, so turning while moving slows the
    /// car to 7 torque at the default 35.
    /// </summary>
    public void horizontalInput(int direction)
    {
		if (direction == -1) {
			try{
				wheelFL.steerAngle = -15;
				wheelFR.steerAngle = -15;
			}catch (MissingReferenceException ex) { 
				print ("exception: " + ex);
			} 
		} else if (direction == 1) {
			try{
				wheelFL.steerAngle = 15;
				wheelFR.steerAngle = 15;
			}catch (MissingReferenceException ex) { 
				print ("exception: " + ex);
			} 
		} else {
			try{
				wheelFL.steerAngle = 0;
				wheelFR.steerAngle = 0;
			}catch (MissingReferenceException ex) { 
				print ("exception: " + ex);
			} 
		}

		int acceleration = 0;
		if (forward) {
			acceleration = 1;
		}else if (backward) {
			acceleration = -1;
		}
		brakes(0);
		try {
			
	        currentSpeed =6* wheelBL.rpm * 60 / 100;
	        currentSpeed = Mathf.Round(currentSpeed);
	        float speedFactor =0.2f;
	        wheelBR.motorTorque = maxTorque * acceleration* speedFactor;
	        wheelBL.motorTorque = maxTorque * acceleration * speedFactor;
		}catch (MissingReferenceException ex) { 
			print ("exception: " + ex);		
		}
    }

    private void rotateWheels()
    {
        wheelFLTrans.Rotate(wheelFL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        wheelFRTrans.Rotate(wheelFR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        wheelBLTrans.Rotate(wheelBL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        wheelBRTrans.Rotate(wheelBR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
    }

    private void turnWheels()
    {
        // localEulerAngles returns a copy, so Set here changes nothing on the wheel transform.
        wheelFLTrans.localEulerAngles.Set(0, wheelFL.steerAngle, 0);
        wheelFRTrans.localEulerAngles.Set(0, wheelFR.steerAngle, 0);
    }

    
    void handBrake()
	{
		if(Input.GetButton("Jump")){
			brake=true;
			if(currentSpeed>1500){
			}
		}else{
			brake = false;
		}

		// Braking cuts rear drive and swaps in low stiffness, so the car slides.
		if(brake){
			wheelBR.brakeTorque = maxBrakeTorque;
			wheelBL.brakeTorque = maxBrakeTorque;
			wheelBR.motorTorque = 0;
			wheelBL.motorTorque = 0;
			setSlip(slipForwardFriction, slipSidewaysFriction);
		}
		else{
			setSlip(forwardFriction, sidewaysFriction);
		}
	}

	/// <summary>
	/// 1 locks the rear wheels with slip friction; any other value restores normal friction and
	/// clears brake torque.
	/// </summary>
	public void brakes(int isBrake){
		if (isBrake == 1) {
			wheelBR.brakeTorque = maxBrakeTorque;
			wheelBL.brakeTorque = maxBrakeTorque;
			wheelBR.motorTorque = 0;
			wheelBL.motorTorque = 0;
			setSlip (slipForwardFriction, slipSidewaysFriction);
		} else {
			try{
				setSlip(forwardFriction, sidewaysFriction);
				//restores brake to zero as it was before brake been pressed
				wheelBR.brakeTorque = 0;
				wheelBL.brakeTorque = 0;
			}catch (MissingReferenceException ex) { 
				print ("exception: " + ex);
			} 
		}
	}



	/// <summary>
	/// Sets the slip based on the current forward and sideways friction parameters.
	/// </summary>
	void setSlip(float currentForwardFriction, float currentSidewaysFriction){
		try{
		// WheelFrictionCurve is a struct, so it must be copied, edited and assigned back; the
		// rear-right curve is used as the template for all four wheels.
		WheelFrictionCurve newForwardFriction = wheelBR.forwardFriction;
		newForwardFriction.stiffness = currentForwardFriction;//changes forward friction stiffness to the passed in value
		wheelBR.forwardFriction = newForwardFriction;//sets the wheel to the new stiffness
		wheelBL.forwardFriction = newForwardFriction;//sets the wheel to the new stiffness
		wheelFR.forwardFriction = newForwardFriction;//sets the wheel to the new stiffness
		wheelFL.forwardFriction = newForwardFriction;//sets the wheel to the new stiffness

		WheelFrictionCurve newSidewaysFriction = wheelBR.sidewaysFriction;
		newSidewaysFriction.stiffness = currentSidewaysFriction;//changes sideways friction stiffness to the passed in value
		wheelBR.sidewaysFriction = newSidewaysFriction;//sets the wheel to the new stiffness
		wheelBL.sidewaysFriction = newSidewaysFriction;//sets the wheel to the new stiffness
		wheelFR.sidewaysFriction = newSidewaysFriction;//sets the wheel to the new stiffness
		wheelFL.sidewaysFriction = newSidewaysFriction;//sets the wheel to the new stiffness
		}
		catch (MissingReferenceException ex) { 
			print ("exception: " + ex);
		}
	}


	void OnCollisionEnter(Collision other){
		// Crash sound only for obstacles matched by name: an exact barrel name, or any name
		// containing the other two words.
		if(other.gameObject.name.Equals ("Barrel") || other.gameObject.name.Contains ("container") || other.gameObject.name.Contains("CarPick")) {
			playSound(0);
		}

		// Touching anything under the city root counts as landing and stops any flip in progress.
		if (other.gameObject.transform.root.name == ("NightCity")) {
			if(levelNo<=2){
				helpArrow.SetActive(false);
			}
			onGround = true;
			doFlip = false;
		}
	}

	/// <summary>
	/// Waits half a second after the turn completes so a bad landing can end the level before the
	/// 5000 points are added.
	/// </summary>
	IEnumerator checkIfLandingSuccess(){
		yield return new WaitForSeconds(0.5f);
		checkIfUpsideDown ();
		points.SetActive (true);
		StartCoroutine (showPoints ());
		playSound(3);
		ScoreManager.addScore(5000);
	}

	IEnumerator showPoints(){
		yield return new WaitForSeconds(1);
		points.SetActive (false);
	}

	void OnCollisionExit(Collision other){
		string newTag = string.Empty;


		// Level 2 counts leaving the ramp as takeoff, other levels leaving ground.
		if(levelNo==2){
			newTag = "ramp";
		}else{
			newTag = "ground";
		}

		if(other.gameObject.tag.Equals(newTag)){
			onGround = false;
			if(levelNo<=2){
				helpArrow.SetActive(true);
			}
		}
	}

	void OnCollisionStay(Collision other){
		if (other.gameObject.tag.Equals ("ground")) {
			onGround = true;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		
		if (other.tag == "finish")//if the cars touches the finish line 
		{
			// The finish only counts once every object named arrow has been destroyed.
			if (!GameObject.Find ("arrow")) {//and no arrows remain on the level
					unlockNextLevel();
					PlayerPrefs.SetInt("score", ScoreManager.getScore());
					Application.LoadLevel ("level complete");
			}
		}
		else if (other.tag == "follow")//if the cars touches an arrow
		{
			Destroy (other.gameObject);			//destroy the arrow
			ScoreManager.addScore(10);
		}
	}

	public void checkIfUpsideDown(){
		if(onGround) {
						// Dot product of car up and world up: 1 upright, -1 upside down, near 0 on
						// its side.
						float angle=Vector3.Dot(car.transform.up,Vector3.up);
			if (angle<-0.75) {//check if the car is upside down
					print ("upside down");
					Application.LoadLevel ("level failed - wrecked");
			}
			
			// On its side, below 10 units per second, counts as a wreck; a faster car is still
			// allowed to roll back.
			if(angle<0.3 && angle>-0.3){
				float speed = car.rigidbody.velocity.magnitude;
				if(speed<10){
					print ("side crash");
					showGameOverAd();
					Application.LoadLevel ("level failed - wrecked");
				}
			}
		}
	}

	public void restart(){
		levelSelected = true;
		Time.timeScale=1;
		loadingCanvas.SetActive (true);
		StartCoroutine (reloadLevel() );
	}
	
	/// <summary>
	/// Waits three seconds so the loading bar can advance before reloading the current scene.
	/// </summary>
	IEnumerator reloadLevel() {
		yield return new WaitForSeconds (3);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void mainMenu(){
		Time.timeScale = 1;
		Application.LoadLevel ("main menu");
	}

	public void playSound(int i)
	{
		if (i == 0&& PlayerPrefs.HasKey("sound")&&PlayerPrefs.GetInt("sound")==1) {//collision sound
			GetComponent<AudioSource> ().clip = crash;
			GetComponent<AudioSource> ().volume = 0.75f;
			GetComponent<AudioSource> ().Play ();
		} 
		if (i == 1&& PlayerPrefs.HasKey("sound")&&PlayerPrefs.GetInt("sound")==1) {//car sound
			GetComponent<AudioSource> ().clip = engine;
			GetComponent<AudioSource> ().Play ();
		} 
		if (i == 2) {
		} 
		if (i == 3&& PlayerPrefs.HasKey("sound")&&PlayerPrefs.GetInt("sound")==1) {//applause sound
			GetComponent<AudioSource> ().clip = applause;
			GetComponent<AudioSource> ().volume = 1.0f;
			GetComponent<AudioSource> ().Play ();
		} 
	}

	/// <summary>
	/// Unlocks only the next level key for levels 1 to 20; other level numbers unlock nothing.
	/// </summary>
	private void unlockNextLevel(){
		for(int i = 1; i<=20;i++){
			if(levelNo==i){
				PlayerPrefs.SetInt("level "+(i+1),1);
			}
		}
	}

	private void setUpAudio(){
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			cam.audio.Play();
		} else {
			print ("no sound");
			cam.audio.Stop();
		}
	}

	public void pauseButton()
	{
		Time.timeScale=0.00001f;
		AdMob.StartAdMob();
		showPauseAd();
		myCanvas.SetActive(false);
		pauseCanvas.SetActive(true);
		cam.audio.Stop();
		isPause = true;
	}
	
	public void resumeButton()
	{
		if (PlayerPrefs.HasKey ("sound") && PlayerPrefs.GetInt ("sound") == 1) {
			cam.audio.Play();
		}
		AdMob.StopAdMob();
		Time.timeScale=1;
		myCanvas.SetActive(true);
		pauseCanvas.SetActive(false);
		isPause = false;
	}

	public void showLevelCompleteAd(){
		HZInterstitialAd.show("menu");
	}
	public void showPauseAd(){
		LeadBoltWrapper.LoadInterstitial();
	}
	public void showGameOverAd(){
		ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
	}

	public void flip(){
		doFlip = true;
	}
	/// <summary>
	/// Called when the flip button is released.
	/// </summary>
	public void DontFlip(){
		doFlip = false;
	}

}
