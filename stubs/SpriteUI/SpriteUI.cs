// Stand-in for the sprite-UI library the game was built with (_SpriteUI, _Sprite, _SpriteButton,
// _UIManager). That library is not here and this is not its code: it is written from the game's
// own calls (MyUIManager, GUIScene and its scenes, InGameGUI) and does only what they need.
//
// Coordinates:
// - Screen: 480 x 320. AddElement/AddButton take the sprite's top-left corner with y DOWN.
//   client.transform.position is the sprite's centre with the origin at the screen centre,
//   x right, y UP, and z = depth (smaller is in front).
// - Texture: pixel coordinates with y measured from the top. The int arguments of AddElement and
//   AddButton are (left, bottom, pixelWidth, pixelHeight): the game's source rects give the
//   BOTTOM edge as y, as shown by its later uv changes (PixelCoordToUVCoord(rect.x, rect.y) as a
//   lowerLeftUV or mouseOverUV, weapon icons at 64*(1+row)) and by its rects tiling the texture
//   only when read that way. So lowerLeftUV = PixelCoordToUVCoord(left, bottom).
// - Input: each frame the first touch (or else the mouse) is scaled to 480 x 320 with the origin
//   bottom-left. Per frame the button callbacks (OnMouseDown/Moved/Exit/Up) come first, then
//   OnInputDown/Moved/Up.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public interface _UIManager
{
	void OnInputDown(Vector2 pos);
	void OnInputUp(Vector2 pos);
	void OnInputMoved(Vector2 pos);
	void OnMouseDown(_Sprite sprite, Vector2 pos);
	void OnMouseUp(_Sprite sprite, Vector2 pos);
	void OnMouseMoved(_Sprite sprite, Vector2 pos);
	void OnMouseExit(_Sprite sprite);
	void OnTouchDown(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchUp(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchMoved(_Sprite sprite, Vector2 pos, int touch);
	void OnTouchExit(_Sprite sprite, int touch);
}

public class _Sprite
{
	public GameObject	client;			// transform.position: centre, screen-centred, y up, z = depth
	public Vector2	lowerLeftUV;		// uv of the source rect's lower-left corner
	public Vector2	uvDimensions;		// uv size of the source rect
	public int	userData;
	
	protected float	_width;
	protected float	_height;
	protected Color	_color = Color.white;
	protected bool	_hidden;
	protected int	_textureWidth;
	protected int	_textureHeight;
	
	public float width { get { return _width; } }
	public float height { get { return _height; } }
	public Color color { get { return _color; } }
	public bool hidden { get { return _hidden; } internal set { _hidden = value; } }
	public float depth { get { return client.transform.position.z; } }
	
	internal void Setup(GameObject obj, float w, float h, int texWidth, int texHeight)
	{
		client = obj;
		_width = w;
		_height = h;
		_textureWidth = texWidth;
		_textureHeight = texHeight;
	}
	
	public void SetColor(Color c)
	{
		_color = c;
	}
	
	// New size; the centre (client.transform.position) stays where it is.
	public void SetSizeXY(float w, float h)
	{
		_width = w;
		_height = h;
	}
	
	// Position and size are read live from client.transform and width/height: nothing to apply.
	public void Transform() { }
	
	// The uv being shown now (a pressed button shows its mouseOver uv).
	public virtual Vector2 shownLowerLeftUV { get { return lowerLeftUV; } }
	public virtual Vector2 shownUVDimensions { get { return uvDimensions; } }
	
	// Where the sprite is on the 480 x 320 screen: top-left corner, y down.
	public Rect screenRect
	{
		get {
			Vector3 c = client.transform.position;
			return new Rect(c.x + 240f - _width * 0.5f, 160f - c.y - _height * 0.5f, _width, _height);
		}
	}
	
	// The part of the UI texture being shown, in pixels: top-left corner, y down from the top of
	// the texture. A negative width means mirrored (the game draws its left arrow that way).
	public Rect sourceRect
	{
		get {
			Vector2 uv = shownLowerLeftUV;
			Vector2 dim = shownUVDimensions;
			float w = Round(dim.x * _textureWidth);
			float h = Round(dim.y * _textureHeight);
			float bottom = Round((1f - uv.y) * _textureHeight);
			return new Rect(Round(uv.x * _textureWidth), bottom - h, w, h);
		}
	}
	
	public bool Contains(Vector2 topLeftPos)
	{
		Rect r = screenRect;
		return topLeftPos.x >= r.x && topLeftPos.x < r.x + r.width
			&& topLeftPos.y >= r.y && topLeftPos.y < r.y + r.height;
	}
	
	static float Round(float f)
	{
		return (float) System.Math.Round(f, 2);
	}
}

public class _SpriteButton : _Sprite
{
	public Vector2	mouseOverUV;			// shown while pressed, when set
	public Vector2	mouseOverUVDimensions;
	
	protected bool	_pressed;
	
	public bool pressed { get { return _pressed; } internal set { _pressed = value; } }
	
	// The uv shown normally (the same as lowerLeftUV).
	public Vector2 standardLowerLeftUV
	{
		get { return lowerLeftUV; }
		set { lowerLeftUV = value; }
	}
	
	bool HasMouseOver { get { return mouseOverUVDimensions.x != 0f || mouseOverUVDimensions.y != 0f; } }
	
	public override Vector2 shownLowerLeftUV { get { return (_pressed && HasMouseOver) ? mouseOverUV : lowerLeftUV; } }
	public override Vector2 shownUVDimensions { get { return (_pressed && HasMouseOver) ? mouseOverUVDimensions : uvDimensions; } }
}

public class _SpriteUI : MonoBehaviour
{
	public _UIManager	uiManager;
	public int	textureWidth = 1024;
	public int	textureHeight = 2048;
	
	protected List<_Sprite>	_sprites = new List<_Sprite>();
	
	protected bool	_down;				// the pointer is held
	protected Vector2	_lastPos;
	protected _SpriteButton	_pressedButton;	// the button the pointer went down on
	protected bool	_insidePressed;
	
	// Every sprite, in adding order (removed ones are gone).
	public IList<_Sprite> sprites { get { return new ReadOnlyCollection<_Sprite>(_sprites); } }
	
	public _SpriteButton pressedButton { get { return _pressedButton; } }
	
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2(x / (float) textureWidth, 1f - y / (float) textureHeight);
	}
	
	public Vector2 PixelSpaceToUVSpace(int w, int h)
	{
		return new Vector2(w / (float) textureWidth, h / (float) textureHeight);
	}
	
	public _Sprite AddElement(Vector2 topLeft, float width, float height, float depth, int left, int bottom, int pixelWidth, int pixelHeight)
	{
		return Add(new _Sprite(), topLeft, width, height, depth, left, bottom, pixelWidth, pixelHeight);
	}
	
	// mgr: callbacks go to uiManager.
	public _Sprite AddButton(Vector2 topLeft, float width, float height, float depth, int left, int bottom, int pixelWidth, int pixelHeight, _UIManager mgr)
	{
		return Add(new _SpriteButton(), topLeft, width, height, depth, left, bottom, pixelWidth, pixelHeight);
	}
	
	protected _Sprite Add(_Sprite spr, Vector2 topLeft, float width, float height, float depth, int left, int bottom, int pixelWidth, int pixelHeight)
	{
		GameObject obj = new GameObject("sprite");
		obj.transform.position = new Vector3(topLeft.x + width * 0.5f - 240f, 160f - topLeft.y - height * 0.5f, depth);
		spr.Setup(obj, width, height, textureWidth, textureHeight);
		spr.lowerLeftUV = PixelCoordToUVCoord(left, bottom);
		spr.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		_sprites.Add(spr);
		return spr;
	}
	
	public void SetHidden(_Sprite spr, bool b)
	{
		if(spr != null)
			spr.hidden = b;
	}
	
	public _SpriteButton GetSpriteButton(_Sprite spr)
	{
		return spr as _SpriteButton;
	}
	
	// Removes a sprite, button or element.
	public void RemoveButton(_Sprite spr)
	{
		if(spr == null || !_sprites.Remove(spr))
			return;
		if(spr == _pressedButton)
		{
			_pressedButton.pressed = false;
			_pressedButton = null;
		}
		if(spr.client != null)
			Destroy(spr.client);
	}
	
	// Positions are read live from each client's transform.
	public void UpdatePositions() { }
	
	// The front-most visible button under a point (480 x 320, y down), or null.
	public _SpriteButton ButtonAt(Vector2 topLeftPos)
	{
		_SpriteButton found = null;
		foreach(_Sprite spr in _sprites)
		{
			_SpriteButton btn = spr as _SpriteButton;
			if(btn == null || btn.hidden || !btn.Contains(topLeftPos))
				continue;
			if(found == null || btn.depth <= found.depth)
				found = btn;
		}
		return found;
	}
	
	public void Update()
	{
		Vector2 pos;
		bool began, held, ended;
		if(Input.touchCount > 0)
		{
			Touch t = Input.touches[0];
			pos = t.position;
			began = t.phase == TouchPhase.Began;
			ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			held = !ended;
		}
		else
		{
			Vector3 mp = Input.mousePosition;
			pos = new Vector2(mp.x, mp.y);
			began = Input.GetMouseButtonDown(0);
			held = Input.GetMouseButton(0);
			ended = Input.GetMouseButtonUp(0);
		}
		pos = new Vector2(pos.x * 480f / Screen.width, pos.y * 320f / Screen.height);
		
		if(began && _down)
			Release(_lastPos);
		if(began || (held && !_down && !ended))
			Press(pos);
		else if(held && _down && (pos.x != _lastPos.x || pos.y != _lastPos.y))
			Move(pos);
		if(ended && _down)
			Release(pos);
	}
	
	// rel: the pointer from the sprite's top-left corner, y down.
	static Vector2 Rel(_Sprite spr, Vector2 topLeftPos)
	{
		Rect r = spr.screenRect;
		return new Vector2(topLeftPos.x - r.x, topLeftPos.y - r.y);
	}
	
	static Vector2 TopLeft(Vector2 pos)
	{
		return new Vector2(pos.x, 320f - pos.y);
	}
	
	protected void Press(Vector2 pos)
	{
		_down = true;
		_lastPos = pos;
		Vector2 tl = TopLeft(pos);
		_pressedButton = ButtonAt(tl);
		_insidePressed = _pressedButton != null;
		if(_pressedButton != null)
		{
			_pressedButton.pressed = true;
			if(uiManager != null)
				uiManager.OnMouseDown(_pressedButton, Rel(_pressedButton, tl));
		}
		if(uiManager != null)
			uiManager.OnInputDown(pos);
	}
	
	protected void Move(Vector2 pos)
	{
		_lastPos = pos;
		Vector2 tl = TopLeft(pos);
		if(_pressedButton != null)
		{
			bool inside = !_pressedButton.hidden && _pressedButton.Contains(tl);
			if(_insidePressed && !inside && uiManager != null)
				uiManager.OnMouseExit(_pressedButton);
			_insidePressed = inside;
		}
		_SpriteButton btn = ButtonAt(tl);
		if(btn != null && uiManager != null)
			uiManager.OnMouseMoved(btn, Rel(btn, tl));
		if(uiManager != null)
			uiManager.OnInputMoved(pos);
	}
	
	protected void Release(Vector2 pos)
	{
		_down = false;
		if(_pressedButton != null)
		{
			_pressedButton.pressed = false;
			_pressedButton = null;
		}
		Vector2 tl = TopLeft(pos);
		_SpriteButton btn = ButtonAt(tl);
		if(btn != null && uiManager != null)
			uiManager.OnMouseUp(btn, Rel(btn, tl));
		if(uiManager != null)
			uiManager.OnInputUp(pos);
	}
}
