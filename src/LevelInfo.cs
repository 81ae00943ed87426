/// <summary>
/// A level's controller describes its state as a string.
/// </summary>
public interface LevelInfo {

	string GetAsString();
}
