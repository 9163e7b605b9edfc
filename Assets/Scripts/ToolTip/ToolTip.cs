/*
 * ToolTipContent records one page: an image resource name or a text, an optional arrow position
 * and a yes/no flag. ToolTip works through a TextBox handed in by Init and keeps pages in a list
 * filled by the Add overloads. ExecuteContent shows one page by starting its image or text, then
 * applying the arrow and buttons. Each start points the TextBox callbacks at the overridable
 * OnTextBoxTouched and OnTextBoxYesNoButtonSelected, so Init must come first.
 */
using UnityEngine;

[System.Serializable]
public class ToolTipContent
{
	public string imageFilename;
	public string textContent;
	
	public bool showArrow;
	public Vector2 arrowPos;
	
	public bool showYesNo;	//Show specific button("Buy" if this is shop item)
	
	public ToolTipContent(string imageFilename, string text, bool showArrow, Vector2 arrowPos, bool showYesNo)
	{
		this.imageFilename = imageFilename;
		textContent = text;
		this.showArrow = showArrow;
		this.arrowPos = arrowPos;
		this.showYesNo = showYesNo;
	}
}


//Single or Multiple Description
[System.Serializable]
public class ToolTip : GameEventHandler
{	
	//TextBox Component instance
	protected TextBox textBox;
	
	/// <summary>
	/// Entries are ToolTipContent objects, appended in call order by the Add overloads.
	/// </summary>
	protected UnityScript.Lang.Array contentsArray = new UnityScript.Lang.Array();	//ToolTipContent
	
	//Init
	public virtual void Init(TextBox textBox)
	{
		this.textBox = textBox;
	}
	
	//Start Text
	public virtual void StartTextBox(string text)
	{
		//Set Text
		textBox.SetText(text);
		textBox.Show(true);
		
		//Set call back
		textBox.callback_onTouched = OnTextBoxTouched;
		// Replaces whatever callbacks the TextBox held, including its own EventFunc defaults.
		textBox.callback_onYesNo = OnTextBoxYesNoButtonSelected;
	}
	

	//Start image
	public virtual void StartImage(string filename)
	{
		// Resources.Load looks up the asset by path under a Resources folder and returns null if
		// none exists there.
		Object imageObj = Resources.Load(filename);
		
		if(imageObj == null)
			Debug.Log("null!!");
		
		textBox.SetImage( (Texture)imageObj );
		textBox.Show(true);
		
		//Set call back
		textBox.callback_onTouched = OnTextBoxTouched;
		textBox.callback_onYesNo = OnTextBoxYesNoButtonSelected;
	}
	
	public virtual void AddImageContent(string filename)
	{
		ToolTipContent content = new ToolTipContent(filename, null, false, Vector2.zero, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddImageContent(string filename, Vector2 arrowPos)
	{
		// arrowPos is in the TextBox's 480×320 reference units.
		ToolTipContent content = new ToolTipContent(filename, null, true, arrowPos, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddImageContent(string filename, bool showYesNo)
	{
		ToolTipContent content = new ToolTipContent(filename, null, false, Vector2.zero, showYesNo);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text)
	{
		ToolTipContent content = new ToolTipContent(null, text, false, Vector2.zero, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text, Vector2 arrowPos)
	{
		ToolTipContent content = new ToolTipContent(null, text, true, arrowPos, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text, bool showYesNo)
	{
		ToolTipContent content = new ToolTipContent(null, text, false, Vector2.zero, showYesNo);
		contentsArray.Add(content);
	}
	
	public virtual void ExecuteContent(ToolTipContent content)
	{		
		// An image name wins over text, though each Add overload fills only one of them.
		if(content.imageFilename != null)
			this.StartImage(content.imageFilename);
		else 
			this.StartTextBox(content.textContent);
		
		if(content.showArrow)
			textBox.ShowArrow( content.arrowPos );
	
		// Always set, so a page without buttons clears any left by the previous page.
		textBox.ShowYesNoButton( content.showYesNo );
	}

	//Override for additional behavior on Touch	
	public virtual void OnTextBoxTouched()
	{}
	
	public virtual void OnTextBoxYesNoButtonSelected(bool YesNo)
	{}
}
