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
		startX = base.transform.localPosition.x;
	}

	private void Update()
	{
		float num = startX - currentPosition;
		float num2 = moveDistance;
		if (cameraWidth > 0f)
		{
			Camera main = Camera.main;
			float num3 = main.aspect * main.orthographicSize;
			num2 = num3 * 2f / cameraWidth * num2;
			if (useRateStartPosition)
			{
				float t = Mathf.InverseLerp(0f, num2, currentPosition);
				float num4 = num3 * 2f / cameraWidth * num2;
				num = startX - num4 * t;
			}
		}
		Vector3 localPosition = base.transform.localPosition;
		float num5 = localPosition.x;
		num5 += Time.deltaTime * moveSpeed;
		float num6 = Mathf.Sign(moveSpeed);
		num5 = (num5 - num) * num6 % num2 * num6 + num;
		localPosition.x = num5;
		base.transform.localPosition = localPosition;
	}
}
