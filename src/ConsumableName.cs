/// <summary>
/// Names the six consumable kinds; their numeric values count up from zero in declaration order.
/// </summary>
public enum ConsumableName {
	ColdWater,
	SpecialMenu,
	ExtraChance,
	JalapenoPinata,
	TimeFreeze,
	Appetizer
}
