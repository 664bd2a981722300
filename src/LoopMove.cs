/*
 * Moves the object along local x at moveSpeed and wraps it into a span of moveDistance from its
 * start, optionally scaled to the camera's world width.
 */
using UnityEngine;

public class LoopMove : MonoBehaviour
{
	public float moveDistance = 100f;

	public float moveSpeed = 100f;

	public float cameraWidth;

	public float currentPosition;

	public bool useRateStartPosition;

	private float startX;

	private void Start()
	{
		startX = transform.localPosition.x;
	}

	private void Update()
	{
		float loopStartX = startX - currentPosition;
		float distance = moveDistance;
		if (cameraWidth > 0f)
		{
			Camera main = Camera.main;
			float halfCameraWidth = main.aspect * main.orthographicSize;
			distance = halfCameraWidth * 2f / cameraWidth * distance;
			if (useRateStartPosition)
			{
				float t = Mathf.InverseLerp(0f, distance, currentPosition);
				float startOffset = halfCameraWidth * 2f / cameraWidth * distance;
				loopStartX = startX - startOffset * t;
			}
		}
		Vector3 localPosition = transform.localPosition;
		float x = localPosition.x;
		x += Time.deltaTime * moveSpeed;
		float direction = Mathf.Sign(moveSpeed);
		// Wraps in the direction of travel. With start 0 and distance 100, x 105 moving right
		// gives 5, and x -105 moving left gives -5.
		x = (x - loopStartX) * direction % distance * direction + loopStartX;
		localPosition.x = x;
		transform.localPosition = localPosition;
	}
}
