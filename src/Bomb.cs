using UnityEngine;

public class Bomb : MonoBehaviour {

    public Sprite freeze;
    public Sprite bomb;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
