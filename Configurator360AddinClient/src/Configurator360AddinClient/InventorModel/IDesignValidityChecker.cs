namespace Configurator360AddinClient.InventorModel
{
	/// <summary>
	/// A check of one document before upload.
	/// </summary>
	interface IDesignValidityChecker
	{
		DesignValidityResult CheckValidity();
	}
}
