/// <summary>
/// What a fixture keeps of its profile file.
/// </summary>
public class ProfileData
{
    /// <summary>
    /// Image key such as "MH/MH1.png"; its file name also names the fixture's prefab.
    /// </summary>
    public string typeObjet3D;
    /// <summary>
    /// Name of the profile file (Fixture.nomProfile).
    /// </summary>
    public string nomProfile;
}
