/*
 * Shows a leaderboard of countItems (11) rows of name and score text. Start clones the single
 * prototype name and score meshes into evenly spaced rows, and wires the close button to raise
 * OnResult("button","close"). Start must therefore run before Show or SetData, which index every
 * row. Show blanks all rows to white, and SetData fills them from JSON and highlights the player's
 * row.
 */
using UnityEngine;
using LitJson;

public class TopScoreController : SimpleMovement,IGameComponent
{
	public SpriteRenderer background;
	public tk2dSimpleButton buttonClose;
	public TextMesh[] meshNames;
	public TextMesh[] meshScore;
	public Transform positionUp;
	public Transform positionDown;
	public Color selectColor;

	private int countItems = 11;

	public override event DLogicEvent OnResult;
	
	public override void Show(params object[] args)
	{
		ResetText();
		base.Show(args);
	}

	private void SetItem(int index, string textUp,string textDown)
	{
		meshNames[index].text = textUp;
		meshScore[index].text = textDown;
	}

	public void SetData(JsonData data)
	{
		JsonData top = data["top"];
		for (int i=0; i<top.Count &&i<countItems; i++) 
		{
			// Rows are placed by rank, not by list order: rank 1 goes to row 0.
			int index = (int)top [i]["rank"]-1;
			SetItem(index,string.Empty+(index+1)+". "+(string)top [i] ["username"],((int)top [i]["score"]).ToString());
		}
		int myIndex =(int) data["player"]["rank"];
		// Example: at rank 25, row 9 shows "..." and row 10 shows "25. name" with the player's
		// score, and row 10 is highlighted. At rank 3, row 2 is highlighted. A rank of 0 gives -1,
		// so nothing is highlighted.
		if(myIndex > countItems)
		{
			 SetItem(countItems - 2,"...","...");
		    SetItem(countItems - 1,myIndex+". "+(string)data["player"]["username"],((int)data["player"]["score"]).ToString());
			myIndex = countItems - 1;
		}
		else 
			myIndex--;
		if(myIndex>=0)
		{
			meshNames[myIndex].color = selectColor;
			meshScore[myIndex].color = selectColor;
		}
	}

	void Start()
	{ 
		Initialization();
		InitTextMeshes();
		buttonClose.OnClickEnable += (sender, e) => 
		{
			OnResult(this,new LogicEventArgs("button","close"));
		};
	}

	void Update()
	{
	
	}

	private void InitTextMeshes()
	{
		meshNames = CreateList(meshNames[0],countItems);
		meshScore = CreateList(meshScore[0],countItems);
		// Example: with positionUp at y=4 and positionDown at y=-1, step is 0.5 and the rows sit
		// at y 4, 3.5, … down to -1.
		float step = (positionUp.localPosition.y-positionDown.localPosition.y)/(countItems-1);
		for(int i=0;i<countItems;i++)
		{
			SetHeight(meshNames[i].transform,positionUp.localPosition.y - step*i);
			SetHeight(meshScore[i].transform ,positionUp.localPosition.y - step*i);
		} 
	}

	/// <summary>
	/// Clones share the prototype's parent and start at its position. Each mesh is renamed with its
	/// index, e.g. "3 " plus the prototype's name.
	/// </summary>
	private TextMesh[] CreateList(TextMesh prototype, int countItems)
	{
		var list = new TextMesh[countItems];
		list[0] = prototype;
		for(int i =1; i< countItems; i++)
		{
			list[i] =  Instantiate(prototype) as TextMesh;
			list[i].transform.parent =prototype.transform.parent;
			list[i].transform.localPosition = prototype.transform.localPosition;
		}
		for(int i=0;i<list.Length;i++)
		{
			list[i].name = string.Empty+i+" "+prototype.name;
		}
		return list;
	}

	private void SetHeight(Transform changeTransform, float heightValue)
	{
		var newPosition = changeTransform.localPosition;
		newPosition.y = heightValue;
		changeTransform.localPosition = newPosition; 
	}

	void ResetText()
	{
		for(int i=0;i<countItems; i++)
		{
			var mesh = meshScore[i];
			meshNames[i].text = string.Empty;
			mesh.text = string.Empty;
			var white = Color.white;
			meshNames[i].color = white;
			mesh.color = white;
		}
	}
}
