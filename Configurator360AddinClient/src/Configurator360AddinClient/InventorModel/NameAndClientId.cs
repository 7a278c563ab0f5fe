namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// Both fields are set once in the constructor and never change.
	/// </summary>
	class NameAndClientId
	{
		internal readonly string Name;
		internal readonly string ClientId;

		internal NameAndClientId(string name, string clientId)
		{
			Name = name;
			ClientId = clientId;
		}
	}
}
