/*
 * Moves the object in its local space from the keyboard, with the WASD, arrow and numpad sets each
 * switched on by its flag. Each held key translates Speed units per second. Keys are checked
 * separately, so keys from different sets add up.
 */
using UnityEngine;

public class TestPlayerInput : MonoBehaviour 
{
	public float Speed = 10f;
	public bool WASD = true;
	public bool ARROW = true;
	public bool NUMPAD = true;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(WASD)
		{
			if(Input.GetKey(KeyCode.W))
			{
				// At the default Speed of 10, W alone moves the object 10 units per second
				// forward, and W with UpArrow moves it 20.
				transform.Translate( Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.S))
			{
				transform.Translate(-Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.A))
			{
				// A and D move by equal and opposite amounts, so holding both cancels out.
				transform.Translate( -Vector3.right * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.D))
			{
				transform.Translate( Vector3.right * Time.deltaTime * Speed);
			}
		}

		if(ARROW)
		{
			if(Input.GetKey(KeyCode.UpArrow))
			{
				transform.Translate( Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.DownArrow))
			{
				transform.Translate( -Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.LeftArrow))
			{
				transform.Translate( -Vector3.right * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.RightArrow))
			{
				transform.Translate( Vector3.right * Time.deltaTime * Speed);
			}
		}


		if(NUMPAD)
		{
			if(Input.GetKey(KeyCode.Keypad8))
			{
				transform.Translate( Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.Keypad2))
			{
				transform.Translate( -Vector3.forward * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.Keypad4))
			{
				transform.Translate( -Vector3.right * Time.deltaTime * Speed);
			}
			if(Input.GetKey(KeyCode.Keypad6))
			{
				transform.Translate( Vector3.right * Time.deltaTime * Speed);
			}
		}
	}
}
