/// <summary>
/// Three kinds of share: regular, new record, new character.
/// </summary>
public enum FBShareType
{
    Regular,
    NewRecord,
    NewCharacter
}
