/// <summary>
/// Holds one list entry's name, description and icon string; both list UIs show Name, and
/// GenericSelectionUI also shows Description.
/// </summary>
public class SelectionData {

	private string name;
	private string description;
	private string icon;

	public SelectionData () {}

	public string Name
	{
		get {return this.name;}
		set {this.name = value;}
	}
	public string Description
	{
		get {return this.description;}
		set {this.description = value;}
	}
	public string Icon
	{
		get {return this.icon;}
		set {this.icon = value;}
	}

}
