namespace MyCrossAdPlugin{
	/// <summary>
	/// Called with the clicked item's position in adsList.
	/// </summary>
	public delegate void OnItemClick(int index);
}
