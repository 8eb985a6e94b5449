/// <summary>
/// A serializable class with no fields, so it stores and shows nothing.
/// </summary>
[System.Serializable]
public class CamDetails
{
}
