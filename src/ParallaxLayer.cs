/*
 * Moves each transform by strength times its start offset from the main camera, horizontally only.
 * With strength 0.5 and the camera at x 0, a transform that started at x 10 is drawn at 15; with
 * the camera at x 10 it is back at 10.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour {

    [Range(0, 1)]
    public float strength;

    public Transform[] transforms;

    Vector3[] positions;

    Camera cam;

	void Start () 
    {
        cam = Camera.main;

        positions = new Vector3[transforms.Length];
        for (int i = 0; i < transforms.Length; i++)
        {
            positions[i] = transforms[i].position;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        for (int i = 0; i < positions.Length; i++)
        {
            Vector3 offset = positions[i] - cam.transform.position;
            offset.y = 0;
            offset.z = 0;

            transforms[i].position = positions[i] + offset * strength;
        }
	}
}
