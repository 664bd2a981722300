/*
 * Positions and sizes an object against a reference rectangle, in the editor and at runtime, every
 * frame. GetRect turns a component into a world-space rect: with no component or a Camera it uses
 * the orthographic view, and with a SpriteRenderer it uses that sprite's size. UpdatePosition then
 * picks one anchoring rule per axis from the enabled AlignSettings. Explicit edge transforms can
 * override that rule, and the result goes to the sprite size or, failing that, to the local scale.
 * A static flag lets scene-loading code freeze every instance at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenAlign : MonoBehaviour {
	/// <summary>
	/// Shared by all instances. Any Awake sets it back to true, so objects in a freshly loaded
	/// scene align again after a previous scene cleared it.
	/// </summary>
	public static bool globalEnabled = true;

	public SpriteRenderer spriteRenderer;
	/// <summary>
	/// Used only when there is no spriteRenderer: world width per unit of scale on that axis. Zero
	/// leaves that scale axis untouched.
	/// </summary>
	public float xPerUnit;
	public float yPerUnit;


	public Transform leftPositionTransform;
	public Transform rightPositionTransform;
	public Transform topPositionTransform;
	public Transform bottomPositionTransform;
	[System.Serializable]
	public class AlignSetting{
		public bool enabled;
		public bool isPixel;
		public float value;

		/// <summary>
		/// Returns value as a fraction of parentLength, or as an absolute world length when isPixel
		/// is set. For example, value 0.1 with length 10 gives 1.
		/// </summary>
		public float GetValue(float parentLength){
			if(!isPixel)
				return parentLength*value;
			else
				return value;
		}
	}
	public AlignSetting left = new AlignSetting();
	public AlignSetting right = new AlignSetting();
	public AlignSetting top = new AlignSetting();
	public AlignSetting bottom = new AlignSetting();
	public AlignSetting horizontalCenter = new AlignSetting();
	public AlignSetting verticalCenter = new AlignSetting();

	/// <summary>
	/// Offsets are measured from relativeSize's rect but placed inside relativePosition's rect.
	/// When either is null, the main camera's view is used instead.
	/// </summary>
	public Component relativePosition;
	public Component relativeSize;

	void Awake(){
		globalEnabled = true;
	}
	void OnEnable(){
		Update();
	}
	void Start(){
		Update();
	}
	void Update(){
		if(!globalEnabled)
			return;
		if(Camera.main){

			UpdatePosition(GetRect(relativePosition) , GetRect(relativeSize));
		}
	}

	Rect GetCameraRect(Camera camera){
		Vector3 center = camera.transform.position;
		float extentY = camera.orthographicSize;
		// Example: orthographicSize 5 and aspect 16:9 give a rect 17.78 wide and 10 high, centered
		// on the camera.
		float extentX = camera.aspect*extentY;
		return new Rect(center.x-extentX , center.y-extentY , extentX*2f , extentY*2f);
	}

	Rect GetRect(Component target){

		if(!target)
			return GetCameraRect(Camera.main);
		if(target is Camera)
			return GetCameraRect(target as Camera);
		Vector3 center = target.transform.position;
		Vector2 size = Vector2.zero;
		if(target is SpriteRenderer){
			size = ((SpriteRenderer)target).size;
		}
		// Components other than cameras and sprite renderers give a zero-size rect at their
		// position.
		return new Rect(center.x-size.x/2f , center.y-size.y/2f , size.x,size.y);
	}

	void UpdatePosition(Rect relativePositionRect , Rect relativeSizeRect){
		Vector3 newPosition = transform.position;
		// With no spriteRenderer, the size starts at 1×1, so single-edge anchors offset by half a
		// unit.
		Vector2 newSize = new Vector2(1f,1f);

		if(spriteRenderer)
			newSize = spriteRenderer.size;


		if(left.enabled && right.enabled){ //無論有沒有center，只要left跟right都有啟合，就表示使用left(10%)和right(10%)來固定長度
			float leftOffset = left.GetValue(relativeSizeRect.width);
			float rightOffset = right.GetValue(relativeSizeRect.width);
			// Example: width 10 with 10% on each side gives size 8 and x = xMin + Lerp(1, 9, 0.5)
			// = xMin + 5.
			newSize.x = relativeSizeRect.width - leftOffset - rightOffset;
			newPosition.x = relativePositionRect.xMin + Mathf.Lerp(leftOffset , relativeSizeRect.width-rightOffset , 0.5f); //找出中點就是你要設定的物件位置

		}else if(horizontalCenter.enabled && left.enabled){ //如果使用left和centers的話，centers的比例會是width的1/2再乘上centers的百分比，假設center為20%，那就width*centers = width*0.5*0.2 = width*0.1
			float leftOffset = left.GetValue(relativeSizeRect.width);
			float centerOffset = horizontalCenter.GetValue(relativeSizeRect.width/2f);
			newSize.x = relativeSizeRect.width/2f - leftOffset - centerOffset;
			newPosition.x = relativePositionRect.xMin + Mathf.Lerp(leftOffset , relativeSizeRect.width/2f-centerOffset , 0.5f);
		}else if(horizontalCenter.enabled && right.enabled){
			float centerOffset = horizontalCenter.GetValue(relativeSizeRect.width/2f);
			float rightOffset = right.GetValue(relativeSizeRect.width);

			newSize.x = relativeSizeRect.width/2f - centerOffset - rightOffset;
			// The right-half case starts from the rect's center, so the midpoint lies between
			// center + centerOffset and width/2 − rightOffset.
			newPosition.x = relativePositionRect.center.x + Mathf.Lerp(centerOffset , relativeSizeRect.width/2f-rightOffset , 0.5f);
		}else if(left.enabled){
			float offset = getOffset(left , relativeSizeRect.width);
			newPosition.x = relativePositionRect.xMin + offset + newSize.x/2f;
		}else if(right.enabled){
			float offset = getOffset(right , relativeSizeRect.width);
			newPosition.x = relativePositionRect.xMax - offset - newSize.x/2f;
		}else if(horizontalCenter.enabled){
			float offset = getOffset(horizontalCenter , relativeSizeRect.width);
			newPosition.x = relativePositionRect.center.x + offset;
		}

		// Vertical rules mirror the horizontal ones, but without combined center-plus-edge cases.
		// Top beats bottom, and bottom beats verticalCenter.
		if(top.enabled && bottom.enabled){
			float topSize = top.GetValue(relativeSizeRect.height);
			float bottomsize = bottom.GetValue(relativeSizeRect.height);
			newSize.y = relativeSizeRect.height - topSize - bottomsize;
			newPosition.y = relativePositionRect.yMin + Mathf.Lerp(bottomsize , relativeSizeRect.height-topSize , 0.5f);

		}else if(top.enabled){
			float offset =  getOffset(top , relativeSizeRect.height);
			newPosition.y = relativePositionRect.yMax - offset - newSize.y/2f;
		}else if(bottom.enabled){
			float offset =  getOffset(bottom , relativeSizeRect.height);
			newPosition.y = relativePositionRect.yMin + offset + newSize.y/2f;
		}else if(verticalCenter.enabled){
			float offset =  getOffset(verticalCenter , relativeSizeRect.height);
			newPosition.y = relativePositionRect.center.y + offset;
		}

		// Anchor transforms win over all settings: the object spans exactly from one to the other.
		// A top below the bottom gives a negative height.
		if(topPositionTransform && bottomPositionTransform){
			Vector3 topPos = topPositionTransform.position;
			Vector3 bottomPos = bottomPositionTransform.position;
			newPosition.y = (topPos.y+bottomPos.y)/2f;
			newSize.y = topPos.y-bottomPos.y;
		}

		if(leftPositionTransform && rightPositionTransform){
			Vector3 leftPos = leftPositionTransform.position;
			Vector3 rightPos = rightPositionTransform.position;
			newPosition.x = (leftPos.x+rightPos.x)/2f;
			newSize.x = rightPos.x-leftPos.x;
		}

		transform.position = newPosition;
		if(spriteRenderer){
			spriteRenderer.size = newSize;
		}else{
			// The scale is computed as size divided by units per unit. For example, width 4 with
			// xPerUnit 2 gives scale.x 2.
			if(xPerUnit != 0 || yPerUnit != 0)
			{
				Vector3 scale = transform.localScale;
				if(xPerUnit != 0)
					scale.x = newSize.x/xPerUnit;
				if(yPerUnit != 0 )
					scale.y = newSize.y/yPerUnit;

				transform.localScale = scale;
			}
		}


	}

	float getOffset(AlignSetting align , float size){
		if(!align.isPixel)
			return align.value * size;
		else
			return align.value;
	}
}
