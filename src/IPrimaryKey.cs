/// <summary>
/// マスターデータの主キー
/// Key of a data table row (IdKey, PairIdKey, LevelKey). Implementers define Equals and
/// GetHashCode, so a new key built from the same ids finds the row.
/// </summary>
public interface IPrimaryKey
{
}
