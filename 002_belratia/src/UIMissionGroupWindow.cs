using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

public class UIMissionGroupWindow : UIWindow
{
	/// <summary>
	/// Wraps one pooled UILevelElement slot with the state RefreshContents uses to tell bound slots
	/// from empty ones.
	/// </summary>
	class Element
	{
		/// <summary>
		/// Ready means shown empty. Using means bound to a mission in this pass. Disused means it
		/// was bound last pass and has not been rebound yet.
		/// </summary>
		public enum State
		{
			Ready,
			Using,
			Disused,
		}
		
		public UILevelElement script = null;
		
		
		public State state = State.Disused;
		
		public Element( UILevelElement _script )
		{
			script = _script;
		}
	}
	
	
	public MissionGroup missionGroup;
	public GameObject refabMissionElement;
	public GameObject objItemGrid;
	List<Element> elements = new List<Element>();
	
	
	
	#region -=== MonoBehaviour ===-
	
	void OnMissionEvent( ClientAccount account, Mission mission )
	{
		switch( mission.state )
		{
		case Mission.State.Active:
			break;
		case Mission.State.Finished:
			break;
		}
		
		RefreshInfo();
	}
	
	protected override void OnOpen()
	{
		ClientAccount account = missionGroup.owner as ClientAccount;
		
		account.missionEvent += OnMissionEvent;
		
		
		foreach( Element element in elements )
		{
			if( element.state == Element.State.Ready )
				element.script.Refresh( null ); // 将可能的战斗特效重置为静止状态
		}
	}
	protected override void OnClosed()
	{
		ClientAccount account = missionGroup.owner as ClientAccount;
		
		account.missionEvent -= OnMissionEvent;
	}
	
	#endregion
	
	
	#region -=== 界面控制 ===-
	
	public override void RefreshInfo()
	{
		RefreshContents();
	}
	/// <summary>
	/// The three passes must stay in order. Moving the clear pass before the bind pass would blank
	/// slots whose missions still exist. Ready slots are not refreshed again.
	/// </summary>
	private void RefreshContents()
	{
		foreach( Element element in elements )
		{
			if( element.state != Element.State.Using ) continue;
			
			element.state = Element.State.Disused;
		}
		
		
		foreach( KeyValuePair<string, Mission> kv in missionGroup.missions )
		{
			// The slot comes from record.index. If two missions share an index, the later one in
			// dictionary order owns the slot.
			int slotIndex = kv.Value.record.index;
			Element element = GetElement( slotIndex );
			
			element.state = Element.State.Using;
			element.script.Refresh( kv.Value as ClientMission );
		}
		
		
		foreach( Element element in elements )
		{
			if( element.state != Element.State.Disused ) continue;
			
			element.state = Element.State.Ready;
			element.script.Refresh( null );
		}
	}
	
	#endregion
	
	
	#region -=== 瓦片地图和路线 ===-
	
	Path_Finding.Graph graph = null;
	
	int rowNum = 0;
	int columNum = 0;
	
	/// <summary>
	/// Elements are stored column-major. With rowNum 3, cell (column 2, row 1) is element 7.
	/// GetElement keeps the list at least rowNum * columNum long.
	/// </summary>
	private void MakePathMap()
	{
		graph = new Path_Finding.Graph( columNum, rowNum );
		
		
		for( int indexRow = 0; indexRow < rowNum; indexRow++ )
		{
			for( int indexColum = 0; indexColum < columNum; indexColum++ )
			{
				Element element = elements[indexColum * rowNum + indexRow];
				if( element.script.mission == null )
					continue;
				
					
				Path_Finding.Vertex vertex = graph.GetVertex( new Path_Finding.Point( indexColum, indexRow ) );
				
				graph.MakeWall( vertex );
			}
		}
	}
	/// <summary>
	/// The offset between adjacent vertices, plus 1, indexes the table: row from Y, column from X.
	/// A Y offset of -1 gives row 0, which is up. Diagonal or equal positions give the enum's
	/// default value. Offsets beyond one cell are out of range.
	/// </summary>
	private TrackIndicator.Flag GetTiFlag( Path_Finding.Vertex vertexFrom, Path_Finding.Vertex vertexTo )
	{
		TrackIndicator.Flag[,] directTable = new TrackIndicator.Flag[3, 3];
		
		directTable[0 , 1] = TrackIndicator.Flag.up;
		directTable[1 , 0] = TrackIndicator.Flag.left;
		directTable[1 , 2] = TrackIndicator.Flag.right;
		directTable[2 , 1] = TrackIndicator.Flag.down;
		
		return directTable[1 + vertexTo.Position.Y - vertexFrom.Position.Y, 1 + vertexTo.Position.X - vertexFrom.Position.X];
	}
	
	#endregion
	
	
	/// <summary>
	/// Matches by reference and refreshes only the first slot holding this mission.
	/// </summary>
	public void RefreshMissionElement( ClientMission mission )
	{
		foreach( Element element in elements )
		{
			if( element.script.mission != mission ) continue;
			
			element.script.Refresh( mission );
			break;
		}
	}
	
	
	#region -=== 关卡元素列表辅助函数 ===-
	
	/// <summary>
	/// Grows the list by whole lines so the grid stays rectangular. Reposition runs once after the
	/// batch is added, not once per child.
	/// </summary>
	private Element GetElement( int index )
	{
		int colNum;
		int rowNum;
		int desireSize = this.CalcDesireSize( index, out colNum, out rowNum );
		
		columNum = System.Math.Max( colNum, columNum );
		this.rowNum = System.Math.Max( rowNum, this.rowNum );
		
		
		if( elements.Count < desireSize )
		{
			for( int i = elements.Count; i < desireSize; i++ )
			{
				// 首次生成时, 记录
				
				GameObject gameObject = NGUITools.AddChild( objItemGrid, refabMissionElement );
				UILevelElement script = gameObject.GetComponent<UILevelElement>();
				
				Element element = new Element( script );
				
				elements.Add( element );
			}
			
			
			objItemGrid.GetComponent<UIGrid>().Reposition();
		}
		
		return elements[index];
	}
	/// <summary>
	/// Rounds index + 1 up to whole lines of maxPerLine, which must be above zero. With maxPerLine
	/// 4 and index 9: total 10, 3 lines, returns 12, rowNum 4, colNum 3.
	/// </summary>
	private int CalcDesireSize( int index, out int colNum, out int rowNum )
	{
		int total = index + 1;
		
		int limit = objItemGrid.GetComponent<UIGrid>().maxPerLine;
		int rowSize = total / limit;
		
		if( total % limit != 0 )
		{
			rowSize++;
		}
		
		
		rowNum = limit;
		colNum = rowSize;
		
		return rowSize * limit;
	}
	
	#endregion
	
	
	#region -=== 关卡列表自动移位 ===-
	
	public GameObject prifabMissionBg;
	
	public UIDraggablePanel dragPanel;
	public void RestPanelPosition()
	{
		FocusToMIssion( 540f );
	}
	
	/// <summary>
	/// Distances below 540 leave the panel alone. Distance 900 springs it to x = -360, and 540
	/// springs it back to 0.
	/// </summary>
	public void FocusToMIssion( float distance )
	{
		if( distance < 540f ) return;
		
		Vector3 toPosition = new Vector3( 540f - distance, 0, 0 );
		SpringPanel.Begin( dragPanel.gameObject, toPosition, 6.28f );
	}
	
	public UILevelElement curMissionElement;
	
	#endregion
}
