/// <summary>
/// A bike's picture in the garage carousel, flat (GarageVehicle2D) or a model (GarageVehicle3D).
/// </summary>
public interface IGarageVehicle
{
    bool Is3D();
    void SetUp(BikeRecord bike);
    void SetScale(float value);
    void JustBought();
}
