using UnityEngine;

[System.Serializable]
public class ToolTipContent
{
	public string imageFilename;
	public string textContent;
	
	public bool showArrow;
	public Vector2 arrowPos;
	
	public bool showYesNo;	//Show specific button("Buy" if this is shop item)
	
	public ToolTipContent(string imageFilename1, string text1, bool showArrow1, Vector2 arrowPos1, bool showYesNo1)
	{
		imageFilename = imageFilename1;
		textContent = text1;
		showArrow = showArrow1;
		arrowPos = arrowPos1;
		showYesNo = showYesNo1;
	}
}


//Single or Multiple Description
[System.Serializable]
public class ToolTip : GameEventHandler
{	
	//TextBox Component instance
	protected TextBox textBox;
	
	protected UnityScript.Lang.Array contentsArray = new UnityScript.Lang.Array();	//ToolTipContent
	
	//Init
	public virtual void Init(TextBox textBox1)
	{
		textBox = textBox1;
	}
	
	//Start Text
	public virtual void StartTextBox(string text1)
	{
		//Set Text
		textBox.SetText(text1);
		textBox.Show(true);
		
		//Set call back
		textBox.callback_onTouched = OnTextBoxTouched;
		textBox.callback_onYesNo = OnTextBoxYesNoButtonSelected;
	}
	

	//Start image
	public virtual void StartImage(string filename)
	{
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
		ToolTipContent content = new ToolTipContent(filename, null, true, arrowPos, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddImageContent(string filename, bool showYesNo)
	{
		ToolTipContent content = new ToolTipContent(filename, null, false, Vector2.zero, showYesNo);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text1)
	{
		ToolTipContent content = new ToolTipContent(null, text1, false, Vector2.zero, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text1, Vector2 arrowPos)
	{
		ToolTipContent content = new ToolTipContent(null, text1, true, arrowPos, false);
		contentsArray.Add(content);
	}
	
	public virtual void AddContent(string text1, bool showYesNo)
	{
		ToolTipContent content = new ToolTipContent(null, text1, false, Vector2.zero, showYesNo);
		contentsArray.Add(content);
	}
	
	public virtual void ExecuteContent(ToolTipContent content)
	{		
		if(content.imageFilename != null)
			this.StartImage(content.imageFilename);
		else 
			this.StartTextBox(content.textContent);
		
		if(content.showArrow)
			textBox.ShowArrow( content.arrowPos );
	
		textBox.ShowYesNoButton( content.showYesNo );
	}

	//Override for additional behavior on Touch	
	public virtual void OnTextBoxTouched()
	{}
	
	public virtual void OnTextBoxYesNoButtonSelected(bool YesNo)
	{}
}
