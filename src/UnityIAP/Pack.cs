namespace UnityIAP {
	/// <summary>
	/// The money packs on sale: a value is the index into Settings.moneyPack, a name is the store's product id.
	/// </summary>
	public enum Pack {
		money_5000 = 0,
		money_30000 = 1,
		money_75000 = 2,
		money_200000 = 3
	}
}
