/*
 * Shows frames counted per elapsed second, refreshing the label about once per second.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	public UILabel label;
	int frames;
	float time;
	
	void Start()
	{
		if(label == null) label = GetComponent<UILabel>();
	
		// Remember the time of measurement
        time = Time.time;
		// Shown until the first full second has been measured.
		label.text = "fps: " + 30;
	}
	
	void Update()
	{
		if (Time.time - time >= 1.0f)
		{
			label.text = "fps: " + frames;
			time = Time.time;
			frames = 0;
		}
		frames++;
	}
}
