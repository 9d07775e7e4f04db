/*
 * Runs a group of traffic signals, one per child object, as a round-robin cycle: one signal is
 * green while all the others show red. After more than 5 seconds of green the active signal turns
 * yellow. After more than 3 seconds of yellow, the next signal in child order turns green,
 * wrapping to the first. Each signal's lamps are children named "green", "yellow" and "red", and
 * their own renderers and their children's are switched. A child named "Collider" has its
 * BoxCollider on except while that signal is green. The timer stops while the UI reports a pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class Signals : MonoBehaviour {

    /// <summary>
    /// Index into traffic_signals of the signal now green or yellow. The inspector value sets the
    /// first green.
    /// </summary>
    public int active_signal;
    public int noofsignals;
    public float timer = 0;
    public bool stayGreen;
    public bool greenOn = true;
    List<GameObject> traffic_signals;
    UIFlow ui;
    // Use this for initialization
    void Start()
    {
        traffic_signals = new List<GameObject>();

        foreach (Transform tf in transform)
        {
            traffic_signals.Add(tf.gameObject);
        }

		// The list has to be filled before this call, since setGreen walks it.
		setGreen(active_signal);
		noofsignals = traffic_signals.Count;
    }

	/// <summary>
	/// OnEnable runs before Start and before any Update, so ui is set before Update reads
	/// ui.paused.
	/// </summary>
	void OnEnable () {
		ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
	}

    // Update is called once per frame
    void Update()
    {
		// Pausing only freezes the timer, so the phase checks below cannot advance while paused.
		if(!ui.paused){
        	timer += Time.deltaTime;
		}

        // Only one phase change can happen per frame, because the first check resets the timer to
        // 0 and 0 is not above 3. One signal's turn lasts about 5 s green plus 3 s yellow.
        if (timer > 5 && greenOn)
        {
            greenOn = false;
            timer = 0;
            setYellow(active_signal);
        }
        if (timer > 3 && !greenOn)
        {
            greenOn = true;
            timer = 0;
            active_signal = active_signal + 1;
            // With 3 signals, index 2 advances to 3 and wraps to 0.
            if (active_signal > traffic_signals.Count - 1)
            {
                active_signal = 0;
            }

            setGreen(active_signal);
        }
    }

    /// <summary>
    /// Walks every signal. The one at signal_index gets green lamps on, red and yellow off, and its
    /// collider off. Every other signal gets red on, green and yellow off, and its collider on.
    /// </summary>
    public void setGreen(int signal_index)
    {
        for (int i = 0; i < traffic_signals.Count; i++)
        {
            if (i == signal_index)
            {
                foreach (Transform tf in traffic_signals[i].transform)
                {
                    if (tf.gameObject.name == "Collider")
                    {
                        // The collider is off only for the green signal. Yellow and red both keep
                        // it on.
                        tf.gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                    if (tf.gameObject.name == "green")
                    {
                        tf.gameObject.renderer.enabled = true;
                        // Lamp children such as glow meshes are switched along with the lamp
                        // itself.
                        foreach (Transform tf_child in tf.gameObject.transform)
                        {
                            tf_child.gameObject.renderer.enabled = true;
                        }
                    }
                    else if (tf.gameObject.name == "red" || tf.gameObject.name == "yellow")
                    {
                        tf.gameObject.renderer.enabled = false;
                        foreach (Transform tf_child in tf.gameObject.transform)
                        {
                            tf_child.gameObject.renderer.enabled = false;
                        }
                    }
                }
            }
            else
            {
                foreach (Transform tf in traffic_signals[i].transform)
                {
                    if (tf.gameObject.name == "Collider")
                    {
                        tf.gameObject.GetComponent<BoxCollider>().enabled = true;
                    }
                    if (tf.gameObject.name == "red")
                    {
                        tf.gameObject.renderer.enabled = true;
                        foreach (Transform tf_child in tf.gameObject.transform)
                        {
                            tf_child.gameObject.renderer.enabled = true;
                        }
                    }
                    else if (tf.gameObject.name == "green" || tf.gameObject.name == "yellow")
                    {
                        tf.gameObject.renderer.enabled = false;
                        foreach (Transform tf_child in tf.gameObject.transform)
                        {
                            tf_child.gameObject.renderer.enabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Changes only the given signal: yellow on, red and green off, collider back on. The other
    /// signals keep the red that the last setGreen gave them.
    /// </summary>
    void setYellow(int signal_index)
    {
        foreach (Transform tf in traffic_signals[signal_index].transform)
        {
            if (tf.gameObject.name == "Collider")
            {
                tf.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            if (tf.gameObject.name == "yellow")
            {
                tf.gameObject.renderer.enabled = true;
                foreach (Transform tf_child in tf.gameObject.transform)
                {
                    tf_child.gameObject.renderer.enabled = true;
                }
            }
            else if (tf.gameObject.name == "red" || tf.gameObject.name == "green")
            {
                tf.gameObject.renderer.enabled = false;
                foreach (Transform tf_child in tf.gameObject.transform)
                {
                    tf_child.gameObject.renderer.enabled = false;
                }
            }
        }
    }
}
