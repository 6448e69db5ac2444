/*
 * Lets the Up and Down buttons change a material's _blurSizeXY value and prints the current value
 * on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour
{
	float value;


	void Start()
	{
		value = 0.0f;


		transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
	}
	void Update()
	{
		// Holding a button changes the value by one unit per second, so going from 0 to the cap of
		// 20 takes 20 seconds.
		if (Input.GetButton("Up"))
		{
			value += Time.deltaTime;
			if (value > 20.0f)
				value = 20.0f;
			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}
		else if (Input.GetButton("Down"))
		{
			value -= Time.deltaTime;
			value %= 20.0f;
			if (value < 0.0f)
				value = 0.0f;
			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}
	}
	void OnGUI()
	{
		GUI.TextArea(new Rect(10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);
	}
}
