/// <summary>
/// A role id and the prefab names for a house's struct, roof and plant; UIScene leaves any part
/// empty when its name is empty.
/// </summary>
public class RoleHouseBase
{
    public string pRoldId { get; set; }

    public string pStructPrefabName { get; set; }

    public string pRoofPrefabName { get; set; }

    public string pPlantPrefabName { get; set; }
}
