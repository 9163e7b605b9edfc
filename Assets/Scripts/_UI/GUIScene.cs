using UnityEngine;
using System.Collections;

public class GUIScene
{
	protected Rect	backgroundRect;
	protected Rect	backgroundSrc = new Rect(512, 832, 480, 320);
		
	protected MyUIManager	_myUIManager;
	protected _SpriteUI 	_spriteUI;
	
	protected GameObject	_gameObj;
	
	protected ArrayList	_sprArray = new ArrayList();
	
	public	void Init(MyUIManager myUIManager, GameObject gameObj, _SpriteUI spriteUI)
	{
		// Background width follows the screen aspect at a 321 px height, plus 1 px, centred on a
		// 480-wide layout. A 1136x640 screen gives width 570.8 and x -45.4.
		float	destWidth = 321.0f*Screen.width/(Screen.height) + 1.0f;
		backgroundRect = new Rect(-(destWidth-480.0f)*0.5f, 0.0f, destWidth, 321.0f);
	
		_myUIManager = myUIManager;
		_spriteUI = spriteUI;
		_gameObj = gameObj;
		
////////////
		// _spriteUI.AddSprite(...) 등과 같은 spriteUI의 메소드는 같이 이용하고,
		// 아래의 Init()메소드 내에서는 myUIManager.AddButton(...), myUIManager.AddElemnet(...) 같은 것을 사용하자
		Init();
	}
	
	public virtual  void Init() {}
	
	public virtual  void Update() {}

	public virtual  void OnInputDown(Vector2 pos) {}

	public virtual  void OnInputUp(Vector2 pos) {}

	// 스크린에서 터치가 움직인 경우 처리
	public virtual  void OnInputMoved(Vector2 pos) {}

	// 마우스의 버튼이 늘러진 상태에서 한 오브젝트의 영역에 들어온 것을 알려준다.
	public virtual  void OnMouseDown(_Sprite sprite, Vector2 pos) {}

	// 마우스 버튼이 늘려진 상태에서 한 오브젝트의 영역에 들어온 것을 알려준다.
	public virtual  void OnMouseUp(_Sprite sprite, Vector2 pos) {}

	// 한 오브젝트의 영역에서 마우스가 놓이면 이 메시지가 전달됨.
	public virtual  void OnMouseMoved(_Sprite sprite, Vector2 pos)  {}

	public virtual  void Show(bool bShow)
	{
		bool b = !bShow;
		
		// Only sprites registered through AddElement/AddButton are affected.
		foreach(_Sprite spr in _sprArray) {
			_spriteUI.SetHidden(spr, b);
		}
	}
	
////////////
	public virtual	void  Destroy()
	{
		foreach(_Sprite spr in _sprArray) {
			_spriteUI.RemoveButton(spr);
		}
		
		// Once cleared, Show does nothing, so a destroyed scene must be replaced by a new instance
		// and Init again.
		_sprArray.Clear();
	}
	
	/// <summary>
	/// Registering each sprite in _sprArray is what lets Show and Destroy reach it.
	/// </summary>
	protected _Sprite AddElement(Rect srcRect, Rect destRect, float depth)
	{
		_Sprite spr;

		spr = _myUIManager.AddElement(srcRect, destRect, depth);
		
		_sprArray.Add(spr);
		
		return spr;
	}
	
	protected _Sprite AddButton(Rect srcRect, Rect srcRect_Down, Rect destRect, float depth)
	{
		_Sprite spr;

		spr = _myUIManager.AddButton(srcRect, srcRect_Down, destRect, depth);
		
		_sprArray.Add(spr);
		
		return spr;
	}
	
	protected _Sprite AddButton(Rect srcRect, Rect destRect, float depth)
	{
		_Sprite spr;

		spr = _myUIManager.AddButton(srcRect, destRect, depth);
		
		_sprArray.Add(spr);
		
		return spr;
	}
}
