namespace Host
{
    /// <summary>The InputSystem asset that wraps the generated HellArchitect input actions (the menus and the game share it).</summary>
    public static partial class Assets
    {
        static InputSystem inputActions;

        public static InputSystem InputActions => inputActions ? inputActions : inputActions = SceneKit.Asset<InputSystem>("InputSystem");
    }
}
