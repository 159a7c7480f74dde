/*
 * Parses a JSON description of the game's input actions into an InputActionAsset when constructed,
 * then exposes that asset through the IInputActionCollection2 interface. Each member forwards to
 * the asset. Enumerating yields the asset's actions, and Enable and Disable switch all of them at
 * once. Actions created this way start disabled, so a caller must call Enable before Move, Shot,
 * Bomb or Start report any input. Each instance parses its own asset, so two MyInput objects never
 * share action state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System's C# wrapper class holds them: map Player with
/// Move (binding 0 the arrow-key 2D vector, 1 to 4 its up, down, left and right), Shot (Z), Bomb (X)
/// and Start (Enter), each also bound on the gamepad in the "Joystick;Gamepad" group.
/// </summary>
public class MyInput : IInputActionCollection2
{
    /// <summary>
    /// Get-only auto-property, assigned once in the constructor; every other member reads the
    /// actions through it, so the wrapper is usable as soon as construction returns.
    /// </summary>
    public InputActionAsset asset { get; }

    /// <summary>
    /// Each call parses the JSON again and builds a separate asset, so enabling one instance leaves
    /// the actions of any other instance disabled.
    /// </summary>
    public MyInput()
    {
        // Bindings find their action by the name in their "action" field, so renaming Move, Shot,
        // Bomb or Start here means changing every binding that names it as well. Move is a Value
        // action expecting Vector2, fed by the Arrows and Dpad composites. The composites carry an
        // empty group string, while their up, down, left and right parts carry the Keyboard or
        // "Joystick;Gamepad" group. The other three are Button actions, each with one keyboard
        // binding and one gamepad binding.
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""MyInput"",
    ""maps"": [
        {
            ""name"": ""Player"",
            ""id"": ""6e6f722c-b768-4eee-a956-76f88fa0edf2"",
            ""actions"": [
                {
                    ""name"": ""Move"",
                    ""type"": ""Value"",
                    ""id"": ""fcc91eeb-01de-47ce-81a2-9061e686bd42"",
                    ""expectedControlType"": ""Vector2""
                },
                {
                    ""name"": ""Shot"",
                    ""type"": ""Button"",
                    ""id"": ""5d20f180-01aa-4f44-9abe-ef303269af14"",
                    ""expectedControlType"": ""Button""
                },
                {
                    ""name"": ""Bomb"",
                    ""type"": ""Button"",
                    ""id"": ""ede79d30-5a5a-4f18-8d1f-bac4b7a3087b"",
                    ""expectedControlType"": ""Button""
                },
                {
                    ""name"": ""Start"",
                    ""type"": ""Button"",
                    ""id"": ""f120cc16-8b5d-4154-b906-728a7709c599"",
                    ""expectedControlType"": ""Button""
                }
            ],
            ""bindings"": [
                {
                    ""name"": ""Arrows"",
                    ""id"": ""2596db04-4ca9-466c-bf07-2c1b8c71c2bf"",
                    ""path"": ""2DVector(mode=1)"",
                    ""groups"": """",
                    ""action"": ""Move"",
                    ""isComposite"": true,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""up"",
                    ""id"": ""80f7c5d4-3d06-4696-bb99-ebeace6c45b4"",
                    ""path"": ""<Keyboard>/upArrow"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""down"",
                    ""id"": ""864aabdd-a4a9-4e32-96f1-24e0e5d4b0c4"",
                    ""path"": ""<Keyboard>/downArrow"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""left"",
                    ""id"": ""90ebe01a-e740-4976-8f1f-7881e67dd0ed"",
                    ""path"": ""<Keyboard>/leftArrow"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""right"",
                    ""id"": ""079cb6db-d127-4c5c-8263-3a7c57e65cf5"",
                    ""path"": ""<Keyboard>/rightArrow"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""Dpad"",
                    ""id"": ""a404b07f-47ac-439c-8e32-8d9f2842ff56"",
                    ""path"": ""2DVector(mode=1)"",
                    ""groups"": """",
                    ""action"": ""Move"",
                    ""isComposite"": true,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": ""up"",
                    ""id"": ""9ac5bcc1-6163-4c99-99bd-1b15c37c354c"",
                    ""path"": ""<Gamepad>/dpad/up"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""down"",
                    ""id"": ""46577379-8c3a-4703-bcd9-b376522efa8b"",
                    ""path"": ""<Gamepad>/dpad/down"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""left"",
                    ""id"": ""61fac4cb-dc67-44a3-b083-5b53e7cb5558"",
                    ""path"": ""<Gamepad>/dpad/left"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": ""right"",
                    ""id"": ""f64294b0-8725-41fe-8a93-02d25580893b"",
                    ""path"": ""<Gamepad>/dpad/right"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Move"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": true
                },
                {
                    ""name"": """",
                    ""id"": ""d2f6880e-1165-4ec1-abba-a2cca8b78812"",
                    ""path"": ""<Keyboard>/z"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Shot"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""cd3b93db-d7cc-4ce7-a530-fb1daec28089"",
                    ""path"": ""<Gamepad>/buttonSouth"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Shot"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""651cf47c-5064-4516-ab28-3177d0bf64ee"",
                    ""path"": ""<Keyboard>/x"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Bomb"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""c69bc847-9b94-484e-b134-e76fdfb42c54"",
                    ""path"": ""<Gamepad>/buttonEast"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Bomb"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""67448edb-062c-471d-a887-14d026f8db24"",
                    ""path"": ""<Keyboard>/enter"",
                    ""groups"": ""Keyboard"",
                    ""action"": ""Start"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                },
                {
                    ""name"": """",
                    ""id"": ""2aac1d5a-54b2-430f-93fe-1c6917c2276e"",
                    ""path"": ""<Gamepad>/start"",
                    ""groups"": ""Joystick;Gamepad"",
                    ""action"": ""Start"",
                    ""isComposite"": false,
                    ""isPartOfComposite"": false
                }
            ]
        }
    ]
}");
    }

    /// <summary>
    /// Enumerates the actions held by the asset's maps; with the single Player map, that is its
    /// four actions.
    /// </summary>
    public IEnumerator<InputAction> GetEnumerator()
    {
        // The asset itself enumerates its actions, so this wrapper keeps no list of its own to
        // fall out of step with it.
        return asset.GetEnumerator();
    }

    /// <summary>
    /// Explicit non-generic form that IEnumerable requires; it forwards to the generic method, so
    /// both forms walk the same actions.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        // Calls the public generic overload above, which returns the asset's enumerator.
        return GetEnumerator();
    }

    /// <summary>
    /// Turns on every action in the asset together; callers that need only some actions would have
    /// to enable them through the asset directly.
    /// </summary>
    public void Enable()
    {
        // Enabling at the asset level covers all its maps in one call.
        asset.Enable();
    }

    /// <summary>
    /// Turns off every action in the asset together; they stop responding to input until Enable is
    /// called again.
    /// </summary>
    public void Disable()
    {
        // Disabling at the asset level covers all its maps in one call, matching Enable above.
        asset.Disable();
    }
}
