/*
 * Drives a car-picker carousel in which the child objects of this transform are slid sideways and
 * faded with NGUI tweens, while the separate cars list holds the vehicles activated in the world;
 * card i and cars[i] share an index. left and right shift current_car by one and animate the
 * cards. They then clear the started flags on UIFlow and SetupWorld and call changeCar, which puts
 * the chosen vehicle in the first slot of SetupWorld's vehicles and restarts the world. Update
 * blocks input while the current card's position tween runs and enables each arrow button only
 * where a move is possible.
 */
using UnityEngine;
using System.Collections.Generic;
public class carSelectionGUI : MonoBehaviour {
	List<GameObject> car_list;
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject car4;
	public List<GameObject> cars;
	bool playing;
	bool leftorright;
	int current_car;
	int total_cars;
	

	public UILabel topspeed;
	public UILabel handling;
	public UILabel acceleration;
	public UILabel name;
	public GameObject left_button;
	public GameObject right_button;
	// Use this for initialization
	void Start () {
		car_list = new List<GameObject>();
		foreach ( Transform child in this.transform ) {
			car_list.Add(child.gameObject);
			
		}
		total_cars = car_list.Count;

	}

	/// <summary>
	/// Rebuilds the card list on each enable, so children added or removed while disabled are
	/// picked up; current_car keeps its value.
	/// </summary>
	void OnEnable(){
		car_list = new List<GameObject>();
		foreach ( Transform child in this.transform ) {
			car_list.Add(child.gameObject);
			
		}
		total_cars = car_list.Count;
		
	}

	
	// Update is called once per frame
	void Update () {
		// playing blocks left and right until the current card's TweenPosition is no longer
		// enabled.
		if(playing){
			if(!car_list[current_car].GetComponent<TweenPosition>().enabled){
				playing = false;
			}
		}

		// Each button is changed only when its state differs, so isEnabled is not rewritten every
		// frame. With a single card, both arrows end up disabled.
		if(current_car == 0 && left_button.GetComponent<UIImageButton>().isEnabled){
			left_button.GetComponent<UIImageButton>().isEnabled = false;
		}

		if(current_car>0 && !left_button.GetComponent<UIImageButton>().isEnabled){
			left_button.GetComponent<UIImageButton>().isEnabled = true;
		}

		if(current_car == total_cars-1 && right_button.GetComponent<UIImageButton>().isEnabled){
			right_button.GetComponent<UIImageButton>().isEnabled = false;
		}

		if(current_car<total_cars-1 && !right_button.GetComponent<UIImageButton>().isEnabled){
			right_button.GetComponent<UIImageButton>().isEnabled = true;
		}
	}
	
	public void left(){
		if(!playing){
			if(current_car>0){
				playing = true;
				for(int i = 0; i<total_cars; i++){
					if(i==current_car){
						// The outgoing card fades out and the card arriving from the left fades
						// in; other cards keep their alpha.
						car_list[i].GetComponent<TweenAlpha>().from = 1f;
						car_list[i].GetComponent<TweenAlpha>().to = 0f;

						car_list[i].GetComponent<TweenAlpha>().ResetToBeginning();
						car_list[i].GetComponent<TweenAlpha>().PlayForward();
					}else if(i == current_car-1){
						car_list[i].GetComponent<TweenAlpha>().from = 0f;
						car_list[i].GetComponent<TweenAlpha>().to = 1f;
						
						car_list[i].GetComponent<TweenAlpha>().ResetToBeginning();
						car_list[i].GetComponent<TweenAlpha>().PlayForward();
					}

					// Every card moves one 200-unit slot to the right, measured from the current
					// card; e.g. with current_car 2, card 1 goes from -200 to 0 and becomes
					// centred.
					car_list[i].GetComponent<TweenPosition>().from.x = (i-current_car)*200;
					car_list[i].GetComponent<TweenPosition>().to.x = (i-current_car+1)*200;
					car_list[i].GetComponent<TweenPosition>().ResetToBeginning();
					car_list[i].GetComponent<TweenPosition>().PlayForward();
				}
				current_car--;
			}

			// These steps run even at the first car, so pressing left there still clears the
			// started flags and reapplies the current car.
			GameObject.Find("UI Root").GetComponent<UIFlow>().started = false;
			GameObject.Find("Main").GetComponent<SetupWorld>().started = false;

			changeCar(current_car);
		}
	}
	
	public void right(){
		if(!playing){
			if(current_car<total_cars-1){

				playing = true;
				for(int i = 0; i<total_cars; i++){
					if(i==current_car){
						car_list[i].GetComponent<TweenAlpha>().from = 1f;
						car_list[i].GetComponent<TweenAlpha>().to = 0f;
						
						car_list[i].GetComponent<TweenAlpha>().ResetToBeginning();
						car_list[i].GetComponent<TweenAlpha>().PlayForward();
					}else if(i == current_car+1){
						car_list[i].GetComponent<TweenAlpha>().from = 0f;
						car_list[i].GetComponent<TweenAlpha>().to = 1f;
						
						car_list[i].GetComponent<TweenAlpha>().ResetToBeginning();
						car_list[i].GetComponent<TweenAlpha>().PlayForward();
					}
					
					car_list[i].GetComponent<TweenPosition>().from.x = (i-current_car)*200;
					// Mirror of left, with cards shifting one slot to the left; e.g. with
					// current_car 0, card 1 goes from 200 to 0.
					car_list[i].GetComponent<TweenPosition>().to.x = (i-current_car-1)*200;
					car_list[i].GetComponent<TweenPosition>().ResetToBeginning();
					car_list[i].GetComponent<TweenPosition>().PlayForward();
				}
				current_car++;
			}

			GameObject.Find("UI Root").GetComponent<UIFlow>().started = false;
			GameObject.Find("Main").GetComponent<SetupWorld>().started = false;

			changeCar(current_car);
		}
	}


	/// <summary>
	/// Activates cars[car_index] and deactivates every other entry. It then places that car's
	/// ControllerSetup in slot 0 of SetupWorld._all_vehicles before calling startWorld, so the
	/// chosen car replaces whatever vehicle was in that slot.
	/// </summary>
	private void changeCar(int car_index){
	
	
		if(!cars[car_index].activeSelf){cars[car_index].SetActive(true);}
		for(int i = 0; i<cars.Count; i++){
			if(i!=car_index){
				cars[i].SetActive(false);
			}
		}
		
		GameObject.Find("Main").GetComponent<SetupWorld>()._all_vehicles[0] = cars[car_index].GetComponent<ControllerSetup>();
		GameObject.Find("Main").GetComponent<SetupWorld>().startWorld();
		
	}
}
