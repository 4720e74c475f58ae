/// <summary>
/// The scene's game loop: as an ObjectsManagerController it drives the managers, and it holds the
/// game state that changeState hands on to them.
/// </summary>
public class GameSystem : ObjectsManagerController
{
    public enum GameState
    {
        PLAY,
        PAUSE,
        IDLE
    }

    public GameState gameState;

    public void changeState(GameState newState)
    {
        gameState = newState;
        onChangeState(newState);
    }
}
