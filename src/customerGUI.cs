/*
 * Lets the player pick a passenger at a taxi stand from a carousel of this transform's child
 * cards, and keeps the TrafficRules2 on the object named Car pointed at that passenger's
 * destination. Start builds a table with one row of five destinations per stand, read by
 * taxi_stand_no and then current_customer. Update applies the first destination once, then watches
 * two nguiJoystick objects for a completed click. On a click it animates every card with
 * TweenPosition and TweenScale, steps current_customer, clears the click flag and rewrites the
 * destination. The playing flag makes later clicks wait until the current card reaches its tween
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

public class customerGUI : MonoBehaviour {
	List<GameObject> customer_list;
	public nguiJoystick left;
	public nguiJoystick right;

	AnimationCurve lefttomiddle;
	AnimationCurve middletoright;

	Vector3 full_scale;
	Vector3 small_scale;
	
	bool playing;
	bool leftorright;
	int current_customer;
	int total_customers;

	public TrafficRules2 car;
	/// <summary>
	/// Rows are taxi stands and columns are customers by card index; a row may list the same place
	/// twice.
	/// </summary>
	List<List<GameObject>> customer_destinations;

	public int taxi_stand_no;

	public GameObject SportsShop;
	public GameObject Prison;
	public GameObject College;
	public GameObject ShoppingMall;
	public GameObject Museum;
	public GameObject ChocoCafe;
	public GameObject Hotel;
	public GameObject Office;
	public GameObject ResidentArea;
	public GameObject Airport;
	public GameObject Villa;

	public GameObject selected_destination;

	public bool initial_destination_set = false;	
	// Use this for initialization
	void Start () {

		// Three rows of five, so lookups need taxi_stand_no in 0..2 and current_customer below 5.
		customer_destinations = new List<List<GameObject>>();
		customer_destinations.Add(new List<GameObject>());
		customer_destinations.Add(new List<GameObject>());
		customer_destinations.Add(new List<GameObject>());

		customer_destinations[0].Add(SportsShop);
		customer_destinations[0].Add(College);
		customer_destinations[0].Add(Museum);
		customer_destinations[0].Add(Hotel);
		customer_destinations[0].Add(Airport);

		customer_destinations[1].Add(ShoppingMall);
		customer_destinations[1].Add(Villa);
		customer_destinations[1].Add(ShoppingMall);
		customer_destinations[1].Add(Office);
		customer_destinations[1].Add(ResidentArea);

		customer_destinations[2].Add(Prison);
		customer_destinations[2].Add(College);
		customer_destinations[2].Add(ChocoCafe);
		customer_destinations[2].Add(ChocoCafe);
		customer_destinations[2].Add(Villa);


		customer_list = new List<GameObject>();
		foreach ( Transform child in this.transform ) {
			customer_list.Add(child.gameObject);

		}
		total_customers = customer_list.Count;
		full_scale = new Vector3(1f,1f,1f);
		small_scale = new Vector3(0.75f,0.75f,0.75f);

		car = GameObject.Find("Car").GetComponent<TrafficRules2>();
		// Start sets the first destination at once, and Update sets it again on its first frame
		// through initial_destination_set.
		car.destination_position = customer_destinations[taxi_stand_no][current_customer];
		selected_destination = customer_destinations[taxi_stand_no][current_customer];;
	}
	
	// Update is called once per frame
	void Update () {

		// Runs on the first frame and again whenever the public initial_destination_set is set
		// back to false, reapplying the current customer's destination.
		if(!initial_destination_set){
			car = GameObject.Find("Car").GetComponent<TrafficRules2>();
			car.destination_position = customer_destinations[taxi_stand_no][current_customer];
			selected_destination = customer_destinations[taxi_stand_no][current_customer];;
			initial_destination_set = true;
			Debug.Log("set to false");
		}

			
			if(playing){
				// Input stays blocked until the current card's world x equals its tween's to.x
				// exactly.
				if(customer_list[current_customer].transform.position.x == customer_list[current_customer].GetComponent<TweenPosition>().to.x){
					playing = false;
				}
			}
			
			// A right click moves to the next customer. The current card slides to x 280 and
			// shrinks to 0.75, and the next one comes from -280 to the centre at full size. All
			// other cards shift one 280-unit slot and stay small.
			if(right._full_click && !playing){
				if(current_customer<total_customers-1){
					
					playing = true;
					for(int i = 0; i<total_customers; i++){
						if(i==current_customer){
							customer_list[i].GetComponent<TweenPosition>().from.x = 0;
							customer_list[i].GetComponent<TweenPosition>().to.x = 280;
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();
							
							customer_list[i].GetComponent<TweenScale>().from = full_scale;
							customer_list[i].GetComponent<TweenScale>().to = small_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
							
							
						}else if(i == current_customer+1){
							customer_list[i].GetComponent<TweenPosition>().from.x = -280;
							customer_list[i].GetComponent<TweenPosition>().to.x = 0f;
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();

							customer_list[i].GetComponent<TweenScale>().from = small_scale;
							customer_list[i].GetComponent<TweenScale>().to = full_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
						}else{ 
							// e.g. with current_customer 1, card 0 goes from 280 to 560 and card 3
							// from -560 to -280.
							customer_list[i].GetComponent<TweenPosition>().from.x = (current_customer-i)*280;
							customer_list[i].GetComponent<TweenPosition>().to.x = (current_customer+1-i)*280;
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();

							customer_list[i].GetComponent<TweenScale>().from = small_scale;
							customer_list[i].GetComponent<TweenScale>().to = small_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
						}
					}
					current_customer++;
					Debug.Log("went right" + current_customer);
				}
				// The click is consumed and the destination rewritten even at the last customer,
				// where nothing moves.
				right._full_click = false;
				car = GameObject.Find("Car").GetComponent<TrafficRules2>();
				car.destination_position = customer_destinations[taxi_stand_no ][current_customer];
				selected_destination =customer_destinations[taxi_stand_no][current_customer];

			}
			
			
			
			// When a right click in the same frame started an animation, playing defers this
			// branch and the left click stays pending.
			if(left._full_click && !playing){
				if(current_customer>0){
					playing = true;
					for(int i = 0; i<total_customers; i++){
						if(i==current_customer){
							customer_list[i].GetComponent<TweenPosition>().from.x = 0;
							customer_list[i].GetComponent<TweenPosition>().to.x = -280;
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();

							customer_list[i].GetComponent<TweenScale>().from = full_scale;
							customer_list[i].GetComponent<TweenScale>().to = small_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
						}else if(i == current_customer-1){
							customer_list[i].GetComponent<TweenPosition>().from.x = 280;
							customer_list[i].GetComponent<TweenPosition>().to.x = 0f;
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();

							customer_list[i].GetComponent<TweenScale>().from = small_scale;
							customer_list[i].GetComponent<TweenScale>().to = full_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
						}else{ 
							// Mirror of right; e.g. with current_customer 2, card 0 goes from 560
							// to 280 and card 4 from -560 to -840.
							customer_list[i].GetComponent<TweenPosition>().from.x = (i-current_customer)*(-280);
							customer_list[i].GetComponent<TweenPosition>().to.x = (i-current_customer+1)*(-280);
							customer_list[i].GetComponent<TweenPosition>().ResetToBeginning();
							customer_list[i].GetComponent<TweenPosition>().PlayForward();


							customer_list[i].GetComponent<TweenScale>().from = small_scale;
							customer_list[i].GetComponent<TweenScale>().to = small_scale;
							customer_list[i].GetComponent<TweenScale>().ResetToBeginning();
							customer_list[i].GetComponent<TweenScale>().PlayForward();
						}
					}
					current_customer--;
					Debug.Log("went left" + current_customer);
				}
				left._full_click = false;
				car = GameObject.Find("Car").GetComponent<TrafficRules2>();
				
				car.destination_position = customer_destinations[taxi_stand_no][current_customer];
				selected_destination =customer_destinations[taxi_stand_no][current_customer];

			}
		
	}
}
