/*
 * Samples the pointer each frame: the DalInput finger position is converted to world space with
 * the main camera. A fingerDown flag is set when DalInput reports a press and cleared only when
 * the left mouse button is released. ReadInput hands out a copy of both.
 */
using Pelnelin;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	private Camera cam;
    private Vector2 fingerPos;
    private bool fingerDown;

    public PlayerInput ReadInput()
    {
        return new PlayerInput() 
        {
            fingerDown = fingerDown,
            fingerPos = fingerPos
        };
        
    }

    private void Awake()
    {
        cam = Camera.main;    
    }

    private void Update()
    {
        fingerPos = cam.ScreenToWorldPoint(DalInput.FingerScreenPos());

        if(DalInput.IsFingerDown())
    	{
            fingerDown = true;
    	}
    	if(Input.GetMouseButtonUp(0))
    	{
            fingerDown = false;
    	}
    }

    public struct PlayerInput
    {
        public bool fingerDown;
        public Vector2 fingerPos;
    }

}
