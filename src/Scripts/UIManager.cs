/*
 * Drives the main menu from the keyboard: a selection index decides which button highlight is
 * shown, and Enter acts on the selected item. While inExitConfirmation is set, either a quit
 * dialog or a controls pop-up takes over input. Init hides every highlight, overlay and key image,
 * and selects play. Each Update first re-arms the hover sound if the selection changed, then moves
 * the selection, redraws the visible set for the current state, and handles Enter; it ends by
 * playing the hover sound at most once per change. Indices 4 and 5 are the yes and no choices of
 * the quit dialog, and index 2 also stands for the open controls pop-up.
 */
using CSharpScripts.ManagedCodes;
using CSharpScripts.Scripts;
using CSharpScripts.ManagedCodes.Components;

namespace CSharpScripts.Scripts
{
    class UIManager : MonoBehaviour
    {
        /// <summary>
        /// While true, up and down are ignored and the second half of Update handles drawing and
        /// Enter for the open overlay.
        /// </summary>
        bool inExitConfirmation;
        /// <summary>
        /// Values 4 and 5 select yes and no inside the quit dialog.
        /// </summary>
        int uiElements; // 0 = quit, 1 = options, 2 = controls, 3 = play

        /// <summary>
        /// Holds the previous frame's selection; when it differs from the current one, fxPlay is
        /// re-armed.
        /// </summary>
        int oldUIElement;


        /// <summary>
        /// Set only when the quit dialog opens; left and right change the selection only while it
        /// is true, so they do nothing in the controls pop-up.
        /// </summary>
        bool inExitMenu = false;

        /// <summary>
        /// False means the hover sound for the current selection has not been played yet.
        /// </summary>
        bool fxPlay = false;

        /// <summary>
        /// Keeps Menu_Fade from replaying every frame while the controls pop-up is open.
        /// </summary>
        bool fadeFxPlay = false;

        public Entity playButton;

        public Entity playButtonHighlight;

        public Entity controlButton;

        public Entity controlButtonHighlight;

        public Entity optionButton;

        public Entity optionButtonHighlight;

        public Entity quitButton;

        public Entity quitButtonHighlight;

        public Entity backButton;

        public Entity backButtonHighlight;

        public Entity yesButton;

        public Entity yesButtonHighlight;

        public Entity noButton;

        public Entity noButtonHighlight;

        public Entity popUpMenu;

        public Entity quitMenu;

        public Entity wButton;

        public Entity aButton;

        public Entity dButton;

        public Entity sButton;

        public Entity qButton;

        public Entity eButton;

        public Entity shftButton;

        public Entity qButtonShft;

        /// <summary>
        /// Public key bindings: up raises the index and down lowers it, with wrap-around.
        /// </summary>
        public Keycode up = Keycode.PE_KEY_W;

        public Keycode down = Keycode.PE_KEY_S;

        public Keycode left = Keycode.PE_KEY_A;

        public Keycode right = Keycode.PE_KEY_D;

        public Keycode enter = Keycode.PE_KEY_ENTER;

        public void QuitGame()
        {
        }


        public override void Init()
        {
            GetComponent<AudioComponent>().PlaySFX("UI_BG");

            // Selection starts on play (3) and oldUIElement matches it, so the first frame is not
            // seen as a change; fxPlay is still false, so the hover sound plays once anyway.
            uiElements = 3;
            oldUIElement = uiElements;
            inExitConfirmation = false;
            inExitMenu = false;

            playButtonHighlight.SetActive(false); //playHighlight
            controlButtonHighlight.SetActive(false); //controlHighlight
            optionButtonHighlight.SetActive(false); //optionHighlight
            quitButtonHighlight.SetActive(false); //quitHighlight

            backButton.SetActive(false);
            backButtonHighlight.SetActive(false);

            yesButton.SetActive(false);
            yesButtonHighlight.SetActive(false);
            noButton.SetActive(false);
            noButtonHighlight.SetActive(false);



            popUpMenu.SetActive(false);
            quitMenu.SetActive(false);
            

            //w
            wButton.SetActive(false);
            //a
            aButton.SetActive(false);
            //d
            dButton.SetActive(false);
            //s
            sButton.SetActive(false);
            //q
            qButton.SetActive(false);
            //e
            eButton.SetActive(false);



            shftButton.SetActive(false);
            qButtonShft.SetActive(false);
        }

        public override void Update()
        {
            if (oldUIElement != uiElements)
            {
                fxPlay = false;
                oldUIElement = uiElements;
            }

            if (!inExitConfirmation)
            {
                if (Input.IsKeyTriggered(up))
                {
                    // Up wraps from 3 to 0 and down wraps from 0 to 3; for example, pressing up
                    // while play (3) is selected selects quit (0).
                    uiElements += 1;
                    if (uiElements > 3)
                        uiElements = 0;
                }
                else if (Input.IsKeyTriggered(down))
                {
                    uiElements -= 1;
                    if (uiElements < 0)
                        uiElements = 3;
                }
            }
            else
            {
                if (Input.IsKeyTriggered(right))
                {
                    // In the quit dialog, right selects yes (4) and left selects no (5).
                    if (inExitMenu)

                        uiElements = 4;
                }
                else if (Input.IsKeyTriggered(left))
                {
                    if (inExitMenu)

                        uiElements = 5;
                }
            }



            if (!inExitConfirmation)
            {
                // default
                if (uiElements == 0)
                {
                    // Each branch shows exactly one highlight and hides the overlays and key
                    // images, so closing an overlay needs no separate cleanup.
                    quitButtonHighlight.SetActive(true);
                    quitMenu.SetActive(false);
                    yesButton.SetActive(false);
                    noButton.SetActive(false);

                    popUpMenu.SetActive(false);

                    optionButtonHighlight.SetActive(false);
                    controlButtonHighlight.SetActive(false);
                    playButtonHighlight.SetActive(false);

                    backButton.SetActive(false);
                    backButtonHighlight.SetActive(false);

                    wButton.SetActive(false);
                    aButton.SetActive(false);
                    sButton.SetActive(false);
                    dButton.SetActive(false);
                    qButton.SetActive(false);
                    eButton.SetActive(false);


                    shftButton.SetActive(false);
                    qButtonShft.SetActive(false);
                }
                else if (uiElements == 1)
                {
                    quitButtonHighlight.SetActive(false);

                    optionButtonHighlight.SetActive(true);
                    controlButtonHighlight.SetActive(false);
                    playButtonHighlight.SetActive(false);

                    backButtonHighlight.SetActive(false);
                    quitMenu.SetActive(false);
                    yesButton.SetActive(false);
                    noButton.SetActive(false);

                    popUpMenu.SetActive(false);

                    backButton.SetActive(false);

                    wButton.SetActive(false);
                    aButton.SetActive(false);
                    sButton.SetActive(false);
                    dButton.SetActive(false);
                    qButton.SetActive(false);
                    eButton.SetActive(false);

                    shftButton.SetActive(false);
                    qButtonShft.SetActive(false);

                }
                else if (uiElements == 2)
                {
                    quitButtonHighlight.SetActive(false);
                    optionButtonHighlight.SetActive(false);
                    controlButtonHighlight.SetActive(true);
                    playButtonHighlight.SetActive(false);

                    popUpMenu.SetActive(false);

                    playButtonHighlight.SetActive(false);

                    backButton.SetActive(false);
                    backButtonHighlight.SetActive(false);

                    wButton.SetActive(false);
                    aButton.SetActive(false);
                    sButton.SetActive(false);
                    dButton.SetActive(false);
                    qButton.SetActive(false);
                    eButton.SetActive(false);

                    shftButton.SetActive(false);
                    qButtonShft.SetActive(false);

                    backButton.SetActive(false);
                    backButtonHighlight.SetActive(false);
                }
                else if (uiElements == 3)
                {
                    quitButtonHighlight.SetActive(false);
                    optionButtonHighlight.SetActive(false);
                    controlButtonHighlight.SetActive(false);
                    playButtonHighlight.SetActive(true);

                    popUpMenu.SetActive(false);

                    wButton.SetActive(false);
                    aButton.SetActive(false);
                    sButton.SetActive(false);
                    dButton.SetActive(false);
                    qButton.SetActive(false);
                    eButton.SetActive(false);

                    shftButton.SetActive(false);
                    qButtonShft.SetActive(false);


                }
                else
                {
                    // After the quit dialog is closed with no, the index is still 5; this resets
                    // it to play on the next frame.
                    uiElements = 3;
                }

                if (Input.IsKeyTriggered(enter))
                {
                    if (uiElements == 0)
                    {
                        // Opens the quit dialog with yes (4) preselected; from the next frame the
                        // overlay half of Update draws its highlights.
                        quitMenu.SetActive(true);
                        yesButton.SetActive(true);
                        noButton.SetActive(true);
                        inExitConfirmation = true;
                        inExitMenu = true;
                        uiElements = 4;

                        GetComponent<AudioComponent>().PlaySFX("Menu_Fade");
                    }
                    else if (uiElements == 2)
                    {
                        // Opens the controls pop-up; the index stays at 2, which the overlay half
                        // of Update treats as the controls view.
                        inExitConfirmation = true;
                        quitButtonHighlight.SetActive(false);
                        optionButtonHighlight.SetActive(false);
                        controlButtonHighlight.SetActive(false);
                        playButtonHighlight.SetActive(false);

                        playButtonHighlight.SetActive(false);

                        backButton.SetActive(true);
                        backButtonHighlight.SetActive(true);

                        popUpMenu.SetActive(true);

                        wButton.SetActive(true);
                        aButton.SetActive(true);
                        sButton.SetActive(true);
                        dButton.SetActive(true);
                        qButton.SetActive(true);
                        eButton.SetActive(true);

                        shftButton.SetActive(true);
                        qButtonShft.SetActive(true);

                        GetComponent<AudioComponent>().PlaySFX("Menu_Fade");
                        // Marked as played so the overlay half does not play Menu_Fade again on
                        // its first frame.
                        fadeFxPlay = true;
                    }
                    else if (uiElements == 1)
                    {

                    }
                    else if (uiElements == 3)
                    {
                        SceneManager.ChangeScene("Final_Game_Scene.scn");
                    }
                    else if (uiElements == 4)
                    {
                        SceneManager.ExitApplication();
                    }
                    else if (uiElements == 5)
                    {
                        inExitConfirmation = false;

                        quitMenu.SetActive(false);
                        yesButton.SetActive(false);
                        yesButtonHighlight.SetActive(false);
                        noButton.SetActive(false);
                        noButtonHighlight.SetActive(false);

                        GetComponent<AudioComponent>().PlaySFX("Menu_Fade");
                    }
                }
            }
            else
            {
                if (uiElements == 4)
                {
                    // Yes is highlighted, and Enter here exits the application.
                    quitMenu.SetActive(true);
                    yesButton.SetActive(true);
                    yesButtonHighlight.SetActive(true);
                    noButton.SetActive(true);
                    noButtonHighlight.SetActive(false);

                    if (Input.IsKeyTriggered(enter))
                    {
                        SceneManager.ExitApplication();
                    }
                }
                else if (uiElements == 2)
                {
                    // The controls pop-up is redrawn every frame while it is open.
                    quitButtonHighlight.SetActive(false);
                    optionButtonHighlight.SetActive(false);
                    controlButtonHighlight.SetActive(false);
                    playButtonHighlight.SetActive(false);
                    playButtonHighlight.SetActive(false);

                    backButton.SetActive(true);
                    backButtonHighlight.SetActive(true);

                    popUpMenu.SetActive(true);

                    wButton.SetActive(true);
                    aButton.SetActive(true);
                    sButton.SetActive(true);
                    dButton.SetActive(true);
                    qButton.SetActive(true);
                    eButton.SetActive(true);

                    shftButton.SetActive(true);
                    qButtonShft.SetActive(true);

                    if (!fadeFxPlay)
                    {
                        GetComponent<AudioComponent>().PlaySFX("Menu_Fade");
                        fadeFxPlay = true;
                    }
                    // Enter closes the pop-up, restores the controls highlight, and re-arms
                    // fadeFxPlay for the next time it opens.
                    if (Input.IsKeyTriggered(enter))
                    {
                        quitButtonHighlight.SetActive(false);
                        optionButtonHighlight.SetActive(false);
                        controlButtonHighlight.SetActive(true);
                        playButtonHighlight.SetActive(false);

                        popUpMenu.SetActive(false);

                        playButtonHighlight.SetActive(false);

                        backButton.SetActive(false);
                        backButtonHighlight.SetActive(false);

                        wButton.SetActive(false);
                        aButton.SetActive(false);
                        sButton.SetActive(false);
                        dButton.SetActive(false);
                        qButton.SetActive(false);
                        eButton.SetActive(false);

                        shftButton.SetActive(false);
                        qButtonShft.SetActive(false);
                        inExitConfirmation = false;
                        fadeFxPlay = false;
                        GetComponent<AudioComponent>().PlaySFX("Menu_Fade");

                    }
                }
                else if (uiElements == 5)
                {
                    // No is highlighted; Enter closes the dialog and clears both flags, leaving
                    // the index at 5 until it is reset to play.
                    quitMenu.SetActive(true);
                    yesButton.SetActive(true);
                    yesButtonHighlight.SetActive(false);
                    noButton.SetActive(true);
                    noButtonHighlight.SetActive(true);

                    if (Input.IsKeyTriggered(enter))
                    {
                        quitMenu.SetActive(false);
                        yesButton.SetActive(false);
                        noButton.SetActive(false);
                        backButton.SetActive(false);
                        backButtonHighlight.SetActive(false);
                        noButtonHighlight.SetActive(false);
                        inExitConfirmation = false;
                        inExitMenu = false;
                    }
                }
                else if (uiElements == 6)
                {
                    popUpMenu.SetActive(true);
                    backButton.SetActive(true);
                    backButtonHighlight.SetActive(true);
                }
            }
            // Fires once per selection change, including the first frame after Init and moves
            // between 4 and 5 inside the dialog.
            if (!fxPlay)
            {
                GetComponent<AudioComponent>().PlaySFX("Button_Hover");
                fxPlay = true;
            }


        }
    }
}
