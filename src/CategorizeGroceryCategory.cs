/// <summary>
/// Grocery categories: Fridge, Bottles, FruitVeggies, Cleaning, Dark and Table.
/// </summary>
public enum CategorizeGroceryCategory
{
	Fridge,
	Bottles,
	FruitVeggies,
	Cleaning,
	Dark,
	Table
}
