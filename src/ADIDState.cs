/// <summary>
/// Three states; NotInitialised, being 0, is the type's default value.
/// </summary>
public enum ADIDState
{
    NotInitialised,
    AdTrackinDisabled,
    Empty
}
