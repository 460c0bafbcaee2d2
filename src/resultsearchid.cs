/*
 * Holds two object references, selected and oke, and has no behaviour of its own.
 */
using UnityEngine;

public class resultsearchid : MonoBehaviour
{
	public GameObject selected;
	public GameObject oke;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
