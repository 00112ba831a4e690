/*
 * Names the physics layer indices and builds bit masks from them, where layer n is the bit 1 << n.
 */
using UnityEngine;

public class GameLayers : MonoBehaviour
{
	public const int UI_LAYER = 11;

	public static int UIMask = 1 << UI_LAYER;

    public const int PLAYER_LAYER = 14;
	public const int PlayerCollisionMask = (1 << PLAYER_LAYER);
    public const int BUILDING_LAYER = 8;
	public const int BuildingCollisionMask = (1 << BUILDING_LAYER);
    public const int GROUND_LAYER = 9;
    public const int DESTROYED_LAYER = 10;
	public const int DestroyedBuildingCollisionMask = (1 << DESTROYED_LAYER);
    public const int NON_HOSTILE_VEHICLE_LAYER = 12;
    public const int HOSTILE_VEHICLE_LAYER = 13;
	/// <summary>
	/// Layers 12 and 13, so the mask is 4096 | 8192 = 12288.
	/// </summary>
	public const int VehicleCollisionMask = (1 << NON_HOSTILE_VEHICLE_LAYER) | (1 << HOSTILE_VEHICLE_LAYER);

    public const int PROPS_LAYER = 15;
    public const int DESTROYED_PROPS_LAYER = 16;
    public const int NON_DESTRUCTABLE_PROPS_LAYER = 17;
    public const int CHARACTER_SELECT_LAYER = 19;

    public const int COLLIDABLE_PROP_LAYER = 22;

	/// <summary>
	/// Vehicles, buildings and collidable props together.
	/// </summary>
	public const int VehicleAndBuildingCollisionMask = VehicleCollisionMask | BuildingCollisionMask | (1 << COLLIDABLE_PROP_LAYER);

	public const int HostileVehicleCollisionMask = (1 << HOSTILE_VEHICLE_LAYER);

	public const int NonHostileVehicleCollisionMask = (1 << NON_HOSTILE_VEHICLE_LAYER);

	/// <summary>
	/// Every layer except UI and both vehicle layers, so bits 11 to 13 are cleared.
	/// </summary>
	public const int AllButVehiclesMask = ~(VehicleCollisionMask | (1 << UI_LAYER));

	public const int PropCollisionMask = (1 << COLLIDABLE_PROP_LAYER) | (1 << PROPS_LAYER);
}
