/*
 * Sets up the playable world. It finds every ControllerSetup in the scene, marks one as selected,
 * and keeps that car, the main camera and this object's other scripts switched off until the UI
 * signals a start. OnGUI catches that signal once, then calls startWorld and asks ai_cars to
 * generate traffic. stopWorld and startWorld switch scripts off and on in three groups: the car,
 * the main camera, and this object. F1 cycles the selection through the cars found.
 */
using UnityEngine;

public class SetupWorld : MonoBehaviour
{
    public ControllerSetup[] _all_vehicles;
    public CameraControl _main_camera;
    public Light _main_lights;
    int _current_selected_car = 0;

    public ControllerOptions _current_car_controll;
	
	public bool controls = true;
	
	public bool started = false;
	public UIFlow ui;
	
	public GameObject meter;
	public GameObject distance;
	public aicarspawning ai_cars;
	
    public ControllerSetup getSelectedCar {
        // Returns the element at the current index. OnEnable, Start and SwitchCar keep that index
        // within the array.
        get { return _all_vehicles[_current_selected_car]; }
    }
	
	void OnGUI () {
		// started stops this from firing again. Resetting ui.started keeps the same start request
		// from being taken twice.
		if(!started){
			if(ui.started){
				ui.started = false;
				startWorld();
				started = true;
				ai_cars.genenrate();
			}
		}
	}
	
    void OnEnable()
    {
		ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
        _all_vehicles = (ControllerSetup[]) FindSceneObjectsOfType(typeof(ControllerSetup));
        _current_selected_car = 0;
        if (_current_selected_car >= _all_vehicles.Length) { _current_selected_car = _all_vehicles.Length - 1; }
        for (int i=0; i<_all_vehicles.Length; i++ ) { DisableCar(_all_vehicles[i]); }
        SelectCar(_all_vehicles[_current_selected_car]);
		
		stopWorld();
    }
	
    /// <summary>
    /// Repeats the OnEnable setup. OnEnable runs first, so here the selection returns to the first
    /// car and the world is stopped a second time.
    /// </summary>
    void Start() {
        _all_vehicles = (ControllerSetup[])FindSceneObjectsOfType(typeof(ControllerSetup));
        _current_selected_car = 0;
        if (_current_selected_car >= _all_vehicles.Length) { _current_selected_car = _all_vehicles.Length - 1; }
        for (int i=0; i<_all_vehicles.Length; i++ ) { DisableCar(_all_vehicles[i]); }
        SelectCar(_all_vehicles[_current_selected_car]);
		
		stopWorld();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F1))
            SwitchCar(1);
    }
	
	public void pauseGame () {
		stopWorld();
		// After stopWorld, the car's ControllerSetup comes back on, alongside CarControl, which
		// stopWorld never turns off.
		getSelectedCar.gameObject.GetComponent<ControllerSetup>().enabled = true;
	}
	
	public void stopWorld() {
		
		ControllerSetup con = getSelectedCar;
		MonoBehaviour[] _scripts = 
					con.gameObject.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour monoBehaviour in _scripts)
		{
			// Only a script whose type name is exactly CarControl stays on.
			if(monoBehaviour.GetType().ToString() != "CarControl"){
				monoBehaviour.enabled = false; // Disable all scripts on the car but the car control.
			}
		}
		
		// Turning off both the CameraControl script and its Camera component stops rendering from
		// this camera. The loop below then turns off every script on that object.
		_main_camera.enabled = false;
		_main_camera.GetComponent<Camera>().enabled = false;
		_scripts = 
					_main_camera.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour monoBehaviour in _scripts)
		{
			monoBehaviour.enabled = false;
		}
		
		
		_scripts = 
					this.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour monoBehaviour in _scripts)
		{
			// This script stays on so OnGUI can still catch the start request. A script named
			// tutorials is also left running.
			if(monoBehaviour != this && monoBehaviour.GetType().ToString() != "tutorials"){
				monoBehaviour.enabled = false;
			}
		}
	}
	
	public void startWorld() {
		
		ControllerSetup con = getSelectedCar;
		// SelectCar runs again so GameTimer gets this car's TrafficRules and the camera targets
		// this car.
		SelectCar(con);
		MonoBehaviour[] _scripts = 
					con.GetComponents<MonoBehaviour>();
		foreach (MonoBehaviour monoBehaviour in _scripts)
		{
			monoBehaviour.enabled = true;
		}
		
		// The loop above turned on every car script, so BusEditor has to be switched back off
		// after it.
		con.gameObject.GetComponent<BusEditor>().enabled = false;
		
		_main_camera.enabled = true;
		_main_camera.GetComponent<Camera>().enabled = true;
		_main_camera.enabled = true;
		
		// stopWorld turned off the other scripts here (GameTimer and the rest); they run again.
		foreach (MonoBehaviour monoBehaviour in this.GetComponents<MonoBehaviour>())
		{
			monoBehaviour.enabled = true;
		}
	}

    private void SwitchCar(int iDir)
    {
        // no point switching cars if havent got at least 2
        if (_all_vehicles.Length < 2) return;
        
        DisableCar(_all_vehicles[_current_selected_car]);
        // Mathf.Sign returns 1 for zero or positive input. For example, with 3 cars, index 2
        // stepping by +1 reaches 3 and wraps to 0.
        _current_selected_car += (int)Mathf.Sign(iDir);
        if (_current_selected_car < 0) { _current_selected_car = _all_vehicles.Length - 1; }
        else if (_current_selected_car >= _all_vehicles.Length) { _current_selected_car = 0; }
        SelectCar(_all_vehicles[_current_selected_car]);
    }

    private void DisableCar(ControllerSetup car)
    {
        // turn off this car
        car.is_selected = false;
        CarCameras cc = car.gameObject.GetComponent<CarCameras>();
        // SelectCar turns showFixedCams back on only for the chosen car.
        cc.showFixedCams = false;
    }

    private void SelectCar(ControllerSetup Car)
    {
        // switch this car on
        Car.is_selected = true;
        CarSettings cs = Car.GetComponent<CarSettings>();
        CarCameras cc = Car.GetComponent<CarCameras>();
        CarSound sound = Car.GetComponent<CarSound>();
        TrafficRules rules = Car.GetComponent<TrafficRules>();
        // GameTimer on this object reads the traffic rules of whichever car is selected.
        this.GetComponent<GameTimer>()._traffic_rules = rules;
        
        // The camera target changes only if a main camera is assigned.
        if (_main_camera) _main_camera.Target = Car.transform;
        cc.showFixedCams = true;
    }
	
	
}
