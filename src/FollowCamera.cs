/*
 * Follows the ragdoll transform named "telo3_2" with an orthographic camera that zooms out as the
 * target moves faster. Each LateUpdate measures how far the target travelled since the last frame,
 * derives a wanted size and steps the size toward it at a limited rate. It then recomputes the
 * horizontal offset, because the offset depends on the current size. Without a target, both
 * methods stop early.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	Transform target;

	Ragdoll ragdoll;

	Vector3 offset;
	Vector3 needPosition;

	float camSize;
	Camera camera;

	Vector2 prevPosition;

	float needCameraOrthographicSize;

	float stepChangeCameraOrthographicSize = 0.3f;

	// Use this for initialization
	void Start()
	{
		ragdoll = FindObjectOfType<Ragdoll>();
		camera = GetComponent<Camera>();

		if(ragdoll)
		{
			target = ragdoll.FindTransformOfName("telo3_2");
		}

		camSize = camera.orthographicSize;
		// The top-right screen corner minus the camera position gives the half extents of the
		// view; with x offset = half width - 6, the target sits 6 units right of the left edge.
		Vector3 position = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
		position -= transform.position;
		offset = new Vector3(position.x - 6f, 0, 0);

		if(!target) return;
		prevPosition = target.transform.position;

		needPosition = new Vector3(offset.x + target.transform.position.x, offset.y + target.transform.position.y, transform.position.z);
		transform.position = needPosition;

		needCameraOrthographicSize = camera.orthographicSize;
	}

	void LateUpdate()
	{
		if(!target) return;
		float speed = Vector2.Distance(prevPosition, target.transform.position);
		prevPosition = target.transform.position;

		// Speed here is distance per frame, not per second; e.g. base size 5 with a 0.5-unit move
		// wants 5 + 2 = 7, and the wanted size is capped at 20.
		needCameraOrthographicSize = Mathf.Min(camSize + speed * 4f, 20f);

		// The size changes by at most 0.3 units per second and snaps to the target once within one
		// step, so it does not oscillate.
		if(needCameraOrthographicSize - camera.orthographicSize > stepChangeCameraOrthographicSize * Time.deltaTime)
		{
			camera.orthographicSize += stepChangeCameraOrthographicSize * Time.deltaTime;
		}
		else
		if(camera.orthographicSize - needCameraOrthographicSize > stepChangeCameraOrthographicSize * Time.deltaTime)
		{
			camera.orthographicSize -= stepChangeCameraOrthographicSize * Time.deltaTime;
		}
		else
		{
			camera.orthographicSize = needCameraOrthographicSize;
		}

		Vector3 position = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth, camera.pixelHeight, 0));
		position -= transform.position;
		offset = new Vector3(position.x - 6f, 0, 0);
		if(ragdoll && target)
		{
			if(ragdoll.IsFly())
			{
			}
			needPosition = new Vector3(offset.x + target.transform.position.x, offset.y + target.transform.position.y, transform.position.z);
			transform.position = needPosition;
		}
	}
}
