using System.Collections.Generic;

/// <summary>
/// The doubt action table: the pictures a stage's swipe-to-doubt action shows, with where each
/// stands and when it comes in.
/// </summary>
public class csDoubtActionParser
{
	private List<csDoubtPartActionInfo> _list = new List<csDoubtPartActionInfo>();

	public csDoubtActionParser(List<Dictionary<string, string>> rows)
	{
		foreach (Dictionary<string, string> row in rows)
		{
			_list.Add(new csDoubtPartActionInfo(row["doubt_action_id"], row["sce_stage_id"], row["image"],
				csAssistFunc.ToInt(row["x_pos"]), csAssistFunc.ToInt(row["y_pos"]), csAssistFunc.ToFloat(row["delay"])));
		}
	}

	// The stage's pictures, in the table's order; none for a stage without an action.
	public List<csDoubtPartActionInfo> GetDoubtActionList(string sceStageId)
	{
		return _list.FindAll(x => x.SceStageId == sceStageId);
	}
}
