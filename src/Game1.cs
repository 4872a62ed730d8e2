/*
 * Runs the whole game loop around a race: a title screen, a main menu with an intro strip and side
 * panels, a three-step selection screen (driver, transmission and comment images), the race itself
 * through the strecke object, a highscore screen and, in trial mode, a closing film strip. Update
 * and Draw both branch on the same integer fields, gameState for the top-level screen and
 * menuState inside the menu, and on frame counters such as menuIntro, selMenuCount, firstFade,
 * highFader, backTime and realendcounter that time fades and slides at 60 updates per second.
 * Input is merged each frame into a TMenuControls snapshot and compared with the previous frame's
 * copy to find fresh presses. The state checks in Update are separate ifs, not an else chain, so a
 * state set early in a frame can run the next state's block in that same frame. The objects Update
 * and Draw lean on, such as strecke, skyline and the Blending and Highscorescreen helpers, are
 * created or initialised in LoadContent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;


namespace WindowsPhoneGame2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Snapshot of menu-style input for one frame, built by getMenuControls from the keyboard
        /// and player one's gamepad; each flag is a level (held now), and callers turn it into a
        /// press by comparing it with oldMenuControls.
        /// </summary>
        public struct TMenuControls
        {
            public bool upPush;
            public bool downPush;
            public bool leftPush;
            public bool rightPush;
            /// <summary>
            /// Confirm in the broad sense: set by Enter, S, gamepad A or gamepad Start, so any of
            /// these advances the menus.
            /// </summary>
            public bool aPush;
            public bool bPush;
            /// <summary>
            /// Set only by Enter or gamepad A, so the race can tell an A-type press apart from a
            /// Start-type press.
            /// </summary>
            public bool realApush;
            /// <summary>
            /// Set only by the S key or gamepad Start.
            /// </summary>
            public bool realStartpush;
        }

        /// <summary>
        /// Previous frame's snapshot; the gameState 0, 1 and 2 branches each store the current tmc
        /// here at their end, so tmc.x &amp;&amp; !oldMenuControls.x is true for one frame after a
        /// press and false while the button stays down.
        /// </summary>
        TMenuControls oldMenuControls;
              

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Created in LoadContent centred on the back buffer, driven from the gameState 1 branch of
        /// Update and read for its event flags right after each updateGame call.
        /// </summary>
        Strecke strecke;
        Skyline skyline;


        /// <summary>
        /// Added to Components in the constructor so the gamer-services calls used later
        /// (SignedInGamers, Guide) work during Update.
        /// </summary>
        GamerServicesComponent GSC;

        SpriteFont font1;
        /// <summary>
        /// Fourteen frames of the closing film strip, filled in LoadContent in a fixed order that
        /// differs from the numbering of the asset names.
        /// </summary>
        Texture2D[] bilder = new Texture2D[14];
        Texture2D people;
        Texture2D peoplenot;
        Texture2D peopleChoser;
        Texture2D card1;
        Texture2D card2;
        Texture2D card3;
        Texture2D peopleheadline;

        Texture2D manual;
        Texture2D automatic;
        Texture2D manualChoser;

        Texture2D oceandrive;
        Texture2D challenge;
        Texture2D palmline;

        Texture2D big1;
        Texture2D big2;
        Texture2D big3;
        Texture2D big4;

        Texture2D blackfader;

        Texture2D leisteup;
        Texture2D leistedown;
        Texture2D movieeck;

        Texture2D bbackblend;
        Texture2D abselectend;

        Texture2D mainmenu;
        Texture2D mainmenu2;
        Texture2D mainmenuback2;
        Texture2D mainmarker;
        Texture2D peopleChoserWhite;
        Texture2D manualChoserWhite;
        Texture2D mainmenuback;
        Texture2D menumarker;
        Texture2D selecttransmission;
        Texture2D drivercomments;
        Texture2D showcomments;
        Texture2D hidecomments;

        Texture2D credits;
        Texture2D howtoplay;
        Texture2D signin;

        Texture2D pressstart;
        Texture2D logo;

        /// <summary>
        /// Frame counter for the move from the main menu to the highscore screen: 0 means idle,
        /// Update counts it from 1 to 120, fading music and picture, then switches to gameState 2.
        /// </summary>
        int highFader;
        /// <summary>
        /// Counter for the start-game fade: 1 to 30 fades the main menu out, the switch to
        /// menuState 1 happens at 30, and 30 to 60 fades the selection screen in.
        /// </summary>
        int firstFade;
        /// <summary>
        /// Counter for the picture swoosh between the selection screen and the race; it starts at 1
        /// when the last choice is confirmed and keeps rising in gameState 1 until 200.
        /// </summary>
        int secondFade;
        /// <summary>
        /// Horizontal offset of the main menu panel; it moves 20 pixels per frame toward menuXtogo,
        /// which is 0, -1000 or 1000, so it lands exactly on the target after 50 frames.
        /// </summary>
        int menuX;
        int menuXtogo;
        /// <summary>
        /// Top-level screen: -1 title with press-start, -5 fade after Start, 0 menu, 1 race, 2
        /// highscores.
        /// </summary>
        int gameState;
        /// <summary>
        /// Screen within gameState 0: -1 intro strip, 0 main menu, 1 selection screen, 2 closing
        /// film strip.
        /// </summary>
        int menuState;
        /// <summary>
        /// Frames spent in gameState 0; it times the music start, the intro strip, the logo
        /// slide-in and the menu unlock, and also feeds the blinking and bobbing in Draw.
        /// </summary>
        int menuIntro;
        /// <summary>
        /// Phase timer of the selection screen: it counts on its own between the stops 60, 120 and
        /// 180, waits at each stop for a confirm, and at 300 starts the race.
        /// </summary>
        int selMenuCount;
        /// <summary>
        /// Row of the main menu marker: 0 to 5 in trial mode, 0 to 4 otherwise.
        /// </summary>
        int mainMenuSelection;

        /// <summary>
        /// The ...ChoserX fields are eased on-screen positions; peopleChoserSel and manualChoserSel
        /// hold the highlighted index, and the positions follow it by a fraction each frame.
        /// </summary>
        float peopleChoserX;
        float carChoserX;
        int peopleChoserSel;
        float manualChoserX;
        int manualChoserSel;
        /// <summary>
        /// Confirmed choices, -1 until confirmed; passed to strecke.startGame when the race begins.
        /// </summary>
        int selectedDriver;
        int selectedGear;
        int selectedComic;
        /// <summary>
        /// Frames since Start was pressed on the title; reaching 100 ends the title fade.
        /// </summary>
        int infade;
        /// <summary>
        /// Counts title-screen frames to blink the press-start image.
        /// </summary>
        int titleFrames;
        /// <summary>
        /// Back-to-menu fade counter: 0 idle, otherwise 1 to 59, with the menu reset at 30 while
        /// the screen is dark.
        /// </summary>
        int backTime;
        /// <summary>
        /// True when the sign-in hint should show: it is set unless player one is signed in to Live
        /// with purchase rights, and while it is true the marketplace row and the film-strip A
        /// press do nothing.
        /// </summary>
        bool showSentence;

        /// <summary>
        /// Keeps the menuIntro == 3 check from restarting the menu music after a reset; only
        /// PromptMe clears it.
        /// </summary>
        bool musicOncePlayed;

        /// <summary>
        /// Kept as single instances; the SoundEffect fields below are played directly with Play,
        /// each call starting a separate fire-and-forget sound.
        /// </summary>
        SoundEffectInstance startgame;
        SoundEffectInstance startpad;
        SoundEffectInstance swooshin;
        SoundEffectInstance swooshout;
        SoundEffectInstance select;
        SoundEffect updownmenu;
        SoundEffect rollsound;
        SoundEffect mainupdown;

        //0-4 Abschlussmovie
        int realendcounter;
        /// <summary>
        /// Frames the closing film strip has scrolled; Draw multiplies it by the strip speed.
        /// </summary>
        int moviescroll;


        /// <summary>
        /// Reads the keyboard and the gamepad mapped to logical player one and ORs them into one
        /// snapshot, so either device can drive the menus. Enter and A set realApush, S and Start
        /// set realStartpush, and all four set aPush. Nothing is remembered here; press detection
        /// is left to the caller.
        /// </summary>
        public TMenuControls getMenuControls()
        {
            TMenuControls tmc;

            tmc.upPush = false;
            tmc.downPush = false;
            tmc.leftPush = false;
            tmc.rightPush = false;
            tmc.aPush = false;
            tmc.bPush = false;
            tmc.realApush = false;
            tmc.realStartpush = false;

            KeyboardState state = Keyboard.GetState();

            if (state.IsKeyDown(Keys.Up))
                tmc.upPush = true;
            if (state.IsKeyDown(Keys.Down))
                tmc.downPush = true;
            if (state.IsKeyDown(Keys.Left))
                tmc.leftPush = true;
            if (state.IsKeyDown(Keys.Right))
                tmc.rightPush = true;
            if (state.IsKeyDown(Keys.Enter))
            {
                tmc.aPush = true;
                tmc.realApush = true;
            }
            if (state.IsKeyDown(Keys.S))
            {
                tmc.aPush = true;
                tmc.realStartpush = true;
            }
            if (state.IsKeyDown(Keys.Space))
                tmc.bPush = true;

            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Left == ButtonState.Pressed)
                tmc.leftPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Right == ButtonState.Pressed)
                tmc.rightPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Up == ButtonState.Pressed)
                tmc.upPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Down == ButtonState.Pressed)
                tmc.downPush = true;

            // 0.1 is the dead zone on each stick axis, so a stick at rest does not scroll the
            // menus.
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).ThumbSticks.Left.Y > 0.1)
                tmc.upPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).ThumbSticks.Left.Y < -0.1)
                tmc.downPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).ThumbSticks.Left.X > 0.1)
                tmc.rightPush = true;
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).ThumbSticks.Left.X < -0.1)
                tmc.leftPush = true;

            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.A == ButtonState.Pressed)
            {
                tmc.aPush = true;
                tmc.realApush = true;
            }
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.Start == ButtonState.Pressed)
            {
                tmc.aPush = true;
                tmc.realStartpush = true;
            }
            if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.B == ButtonState.Pressed)
                tmc.bPush = true;

            return tmc;
        }


        /// <summary>
        /// Called when the title screen is left: clears the fade and music flags, sets up an
        /// EasyStorage SharedSaveDevice as a game component, hands it to Highscorescreen, hooks the
        /// cancel and disconnect events and asks the player to choose a storage device. The
        /// DeviceSelected handler then stores the device from the event's sender in
        /// Highscorescreen.saveDevice.
        /// </summary>
        void PromptMe()
        {


            // Restarts the title fade that gameState -5 counts up to 100.
            infade = 0;

            // Lets gameState 0 start the menu music again at menuIntro 3.
            musicOncePlayed = false;

            EasyStorageSettings.SetSupportedLanguages(EasyStorage.Language.Spanish);
     

            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice();

            Components.Add(sharedSaveDevice);

            // Assigned right away so Highscorescreen holds a device object before any selection;
            // the DeviceSelected handler below assigns it again from the event's sender.
            Highscorescreen.saveDevice = sharedSaveDevice;

            #region EasyStorage-Handling and Events
            sharedSaveDevice.DeviceSelectorCanceled += new EventHandler<SaveDeviceEventArgs>((x, y) =>
            {
                // Cancelling the selector is answered with Force, the same response the disconnect
                // handler gives.
                y.Response = SaveDeviceEventResponse.Force;
            });

            // Event gets fired when EasyStorage detects that a saved device is no
            // longer available.
            sharedSaveDevice.DeviceDisconnected += 
                new EventHandler<SaveDeviceEventArgs>(sharedSaveDevice_DeviceDisconnected);

            // We must set the Response value within our y parameter inside the
            // event handlers, otherwise EasyStorage will assume processing is 
            // occuring outside the event handler and will block until it is set.
            sharedSaveDevice.DeviceDisconnected += new EventHandler<SaveDeviceEventArgs>((x, y) =>
            {
                y.Response = SaveDeviceEventResponse.Force;
            });
            #endregion

            sharedSaveDevice.PromptForDevice();
            sharedSaveDevice.DeviceSelected += (s,e) =>
                {
                    // remember the save device when the user has selected one.
                    Highscorescreen.saveDevice = (SaveDevice)s;
                };

            
        }

        /// <summary>
        /// Pauses the race when the storage device goes away, but only once strecke.startWait has
        /// reached 227; below that pauseMode is left alone.
        /// </summary>
        void sharedSaveDevice_DeviceDisconnected(object sender, SaveDeviceEventArgs e)
        {
            if (strecke.startWait >= 227)
            {
                strecke.pauseMode = true;
            }          
        }


        /// <summary>
        /// Sets up the graphics device manager, adds the gamer-services component and fixes the
        /// update rate that every frame counter in Update is measured in.
        /// </summary>
        public Game1()
        {
            titleFrames = 0;
	        GammaColor.initGammaColor();

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

      
            GSC = new GamerServicesComponent(this);

            Components.Add(GSC);

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            IsFixedTimeStep = true;
            // TimeSpan ticks are 100 ns, so 1000 * 10000 / 60 = 166666 ticks, about 16.67 ms,
            // giving 60 updates per second; the 100-frame title fade therefore lasts about 1.7
            // seconds.
            TargetElapsedTime = new TimeSpan(1000 * 10000 / 60);
            graphics.SynchronizeWithVerticalRetrace = true;

            graphics.IsFullScreen = false;
        }

        /// <summary>
        /// Puts the menu back to the start of the main menu: every counter and chooser to 0,
        /// nothing selected (-1), gameState and menuState 0. menuIntro is 0 as well, so the logo
        /// slide, the swoosh-in and the 300-frame input lock run again, but the intro strip of
        /// menuState -1 does not.
        /// </summary>
        public void resetMenu()
	    {
            backTime = 0;
            moviescroll = 0;
            realendcounter = 0;

            highFader = 0;

    		peopleChoserX = 0;
	    	peopleChoserSel = 0;

    		manualChoserX = 0;
		    manualChoserSel = 0;

		    menuX = 0;
		    menuXtogo = 0;

		    gameState = 0;
		    menuState = 0;
		    selMenuCount = 0;
		    menuIntro = 0;
		    mainMenuSelection = 0;

            firstFade = 0;
            secondFade = 0;

		    selectedDriver = -1;
		    selectedGear = -1;
            selectedComic = -1;
        }


        /// <summary>
        /// Same reset as resetMenu, used at the dark point of the back fade. It leaves backTime
        /// running so the fade can finish, and sets menuIntro to 300 so the logo slide-in and the
        /// input lock are already past; the panel's alpha fade (logoadd) still takes about 40 more
        /// frames.
        /// </summary>
        public void resetBackMenu()
        {
            moviescroll = 0;
            realendcounter = 0;

            highFader = 0;

            peopleChoserX = 0;
            peopleChoserSel = 0;

            manualChoserX = 0;
            manualChoserSel = 0;

            menuX = 0;
            menuXtogo = 0;

            gameState = 0;
            menuState = 0;
            selMenuCount = 0;
            menuIntro = 300;
            mainMenuSelection = 0;

            firstFade = 0;
            secondFade = 0;

            selectedDriver = -1;
            selectedGear = -1;
            selectedComic = -1;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        /// 
        protected override void Initialize()
        {
		    // resetMenu sets both states to 0, so they are overridden afterwards to start on the
		    // title screen with the intro strip queued for the menu.
		    resetMenu();
		    menuState = -1;
		    
		    gameState = -1;

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        /// 
        protected override void LoadContent()
        {

            font1 = Content.Load<SpriteFont>("TitleFont");
            spriteBatch = new SpriteBatch(GraphicsDevice);

            leisteup = Content.Load<Texture2D>("movie/leisteup");
            leistedown = Content.Load<Texture2D>("movie/leistedown");
            movieeck = Content.Load<Texture2D>("movie/movieeck");

            signin = Content.Load<Texture2D>("signin");

            peopleChoser = Content.Load<Texture2D>("people_choser");
            peopleChoserWhite = Content.Load<Texture2D>("people_choser_white");
            people = Content.Load<Texture2D>("driverselect/people");
            peoplenot = Content.Load<Texture2D>("driverselect/peoplenot");
            card1 = Content.Load<Texture2D>("driverselect/car1card");
            card2 = Content.Load<Texture2D>("driverselect/car2card");
            card3 = Content.Load<Texture2D>("driverselect/car3card");
            peopleheadline = Content.Load<Texture2D>("driverselect/driverselect");
            bbackblend = Content.Load<Texture2D>("backblend");

            pressstart = Content.Load<Texture2D>("pressstart");
            logo = Content.Load<Texture2D>("logo");
            credits = Content.Load<Texture2D>("credits");
            howtoplay = Content.Load<Texture2D>("howtoplay");

            manualChoser = Content.Load<Texture2D>("manual_choser");
            manualChoserWhite = Content.Load<Texture2D>("manual_choser_white");
            manual = Content.Load<Texture2D>("manual");
            automatic = Content.Load<Texture2D>("auto");
            selecttransmission = Content.Load<Texture2D>("selecttransmission");
            drivercomments = Content.Load<Texture2D>("drivercomments");
            showcomments = Content.Load<Texture2D>("showcomment");
            hidecomments = Content.Load<Texture2D>("hidecomment");

            oceandrive = Content.Load<Texture2D>("skyline/oceandrive");
            palmline = Content.Load<Texture2D>("skyline/palmline");
            challenge = Content.Load<Texture2D>("skyline/challenge");

            mainmenu = Content.Load<Texture2D>("mainmenu");
            mainmenu2 = Content.Load<Texture2D>("mainmenu2");
            mainmarker = Content.Load<Texture2D>("mainmarker");
            mainmenuback = Content.Load<Texture2D>("mainmenuback");
            mainmenuback2 = Content.Load<Texture2D>("mainmenuback2");
            menumarker = Content.Load<Texture2D>("menumarker");

            big1 = Content.Load<Texture2D>("big1");
            big2 = Content.Load<Texture2D>("big2");
            big3 = Content.Load<Texture2D>("big3");
            big4 = Content.Load<Texture2D>("big4");

            blackfader = Content.Load<Texture2D>("blackfader");

            abselectend = Content.Load<Texture2D>("abselectend");

            startgame = Content.Load<SoundEffect>("sounds/startgame").CreateInstance();
            startpad = Content.Load<SoundEffect>("sounds/startpad").CreateInstance();
            swooshin = Content.Load<SoundEffect>("sounds/swooshin").CreateInstance();
            swooshout = Content.Load<SoundEffect>("sounds/swooshout").CreateInstance();
            updownmenu = Content.Load<SoundEffect>("sounds/updownmenu");
            rollsound = Content.Load<SoundEffect>("sounds/rollsound");
            mainupdown = Content.Load<SoundEffect>("sounds/mainupdown");
            select = Content.Load<SoundEffect>("sounds/select").CreateInstance();

            // The film strip draws bilder in index order, so this order, not the asset numbers,
            // sets the sequence on screen.
            bilder[0] = Content.Load<Texture2D>("movie/4");
            bilder[1] = Content.Load<Texture2D>("movie/14");
            bilder[2] = Content.Load<Texture2D>("movie/5");
            bilder[3] = Content.Load<Texture2D>("movie/7");
            bilder[4] = Content.Load<Texture2D>("movie/10");
            bilder[5] = Content.Load<Texture2D>("movie/8");
            bilder[6] = Content.Load<Texture2D>("movie/12");
            bilder[7] = Content.Load<Texture2D>("movie/3");
            bilder[8] = Content.Load<Texture2D>("movie/6");
            bilder[9] = Content.Load<Texture2D>("movie/9");
            bilder[10] = Content.Load<Texture2D>("movie/1");
            bilder[11] = Content.Load<Texture2D>("movie/11");
            bilder[12] = Content.Load<Texture2D>("movie/13");
            bilder[13] = Content.Load<Texture2D>("movie/15");


            MusicManager.initMusicManager(this);



            // Centre of the preferred back buffer, (640, 360) at the 1280x720 set in the
            // constructor.
            strecke = new Strecke(this, this.graphics.PreferredBackBufferWidth / 2, this.graphics.PreferredBackBufferHeight / 2);
            strecke.resetgame(0);

            skyline = new Skyline(this);

            // Draw uses Blending for every fade and reads Highscorescreen.overdrive and
            // Highscorescreen.hintergrund in the menu transitions, so both are initialised here
            // before the first Draw.
            Blending.initialize(this);
            Highscorescreen.initialize(this);


        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // All game logic runs only while the window is active; otherwise the else branch at
            // the end stops player one's vibration and no counter advances, so every timer pauses.
            if (this.IsActive)
            {           
                       
                skyline.Update(gameTime);
                MusicManager.updateMusicManager();

            // Keyboard state for the Space shortcut on the title screen.
            KeyboardState state = Keyboard.GetState();

          
            // Back fade: B on the selection screen sets backTime to 1; frame 30 is the fully dark
            // point where resetBackMenu swaps in the main menu, and 60 ends the fade. Draw fades
            // out for 1 to 29 and in for 30 to 59.
            if (backTime > 0)
            {
                backTime++;
                if (backTime == 30)
                    resetBackMenu();
                if (backTime == 60)
                    backTime = 0;
            }
           

            // Title screen: the first of the four pads found pressing Start becomes logical player
            // one, so later GamePad reads in the menus and the race use that pad.
            if (gameState == -1)
            {
                  titleFrames++;
                for (int i = 0; i < 4; i++)
                {
                    if (GamePad.GetState( (PlayerIndex)(i)).Buttons.Start == ButtonState.Pressed)
                    {
                        LogicalGamer.SetPlayerIndex(LogicalGamerIndex.One, (PlayerIndex)(i));
                        PromptMe();
                        gameState = -5;
                        startpad.Play();

                        // If a gamer is signed in on that pad, the gamertag goes to Global.myName,
                        // and the sign-in hint is hidden when the profile is on Live and may buy
                        // content.
                        if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)] != null)
                        {
                            Global.myName = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)].Gamertag;
                            showSentence = true;
                            var Player = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)];
                            if (Player.IsSignedInToLive && Player.Privileges.AllowPurchaseContent)
                                showSentence = false;
                        }
                        break;
                    }
                    //Aus Demozwecken 32 was ehrlich eine dumme Entscheidung
                    if (state.IsKeyDown(Keys.Space))
                    {
                        // Keyboard path: skips the pad mapping and the startpad sound and starts
                        // the menu music directly. Being inside the loop, a held Space ends the
                        // scan after pad 0, before pads 1 to 3 are looked at.
                        gameState = -5;
                        PromptMe();
                        MusicManager.playMenuMusic();
                        break;
                    }
                }

            }
            // Fade from the title: 100 frames, then the menu; since the next block is a separate
            // if, the first menu frame runs in this same Update.
            if (gameState == -5)
            {
                infade++;
                if (infade == 100)
                    gameState = 0;
            }


            // One input snapshot serves every menu sub-state this frame.
            if (gameState == 0)
            {
                TMenuControls tmc = getMenuControls();

                // menuIntro keeps counting in every menu sub-state, including the selection
                // screen, where Draw uses it for the pulsing and flashing choosers.
                menuIntro++;

                // Starts the menu music once; musicOncePlayed is cleared only by PromptMe, so
                // returns to the menu through resetMenu do not start the music here and call
                // playMenuMusic themselves.
                if (menuIntro == 3 && musicOncePlayed == false)
                {
                    MusicManager.playMenuMusic();
                    musicOncePlayed = true;

                }

              

            // The intro strip lasts 500 frames; menuIntro is restarted so the main menu's own
            // timings begin at 0.
            if (menuState == -1 && menuIntro >= 500)
                {
                    menuState = 0;
                    menuIntro = 0;
                }

                if (menuState == 0){

                    if (menuXtogo > menuX)
                        menuX += 20;
                    if (menuXtogo < menuX)
                        menuX -= 20;

                    // While a side panel is fully shown, any confirm scrolls back to the main
                    // menu; presses mid-scroll are ignored because menuX is then neither -1000 nor
                    // 1000.
                    if (tmc.aPush && !oldMenuControls.aPush)
                    {
                        if (menuX == -1000)
                        {
                            menuXtogo = 0;
                            rollsound.Play();
                        }
                        if (menuX == 1000)
                        {
                            menuXtogo = 0;
                            rollsound.Play();
                        }
                    }

                    // Menu navigation is locked while a start or highscore fade runs, while a side
                    // panel is out or moving, during the film-strip transition, and for the first
                    // 300 menu frames.
                    if (firstFade == 0 && highFader == 0 && menuX == 0 && realendcounter == 0)
                    {
                        if (menuIntro>300)
                        {
                            if (tmc.upPush && !oldMenuControls.upPush)
                            {
                                if (mainMenuSelection > 0)
                                {
                                    mainMenuSelection--;
                                    mainupdown.Play();
                                }
                            }
                            // The bottom row depends on trial mode: six rows (0 to 5) with a
                            // marketplace row and a film-strip row in trial, five rows (0 to 4)
                            // otherwise, matching the two menu images Draw picks.
                            if (tmc.downPush && !oldMenuControls.downPush)
                            {
                                if (Guide.IsTrialMode == true)
                                {
                                    if (mainMenuSelection < 5)
                                    {
                                        mainMenuSelection++;
                                        mainupdown.Play();
                                    }
                                }
                                else
                                {
                                    if (mainMenuSelection < 4)
                                    {
                                        mainMenuSelection++;
                                        mainupdown.Play();
                                    }
                                }
                            }

                            // Recomputed every frame, so signing in while on the menu updates the
                            // hint and unlocks the marketplace row.
                            showSentence = true;
                            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)] != null)
                            {
                                var Player = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)];
                                if (Player.IsSignedInToLive && Player.Privileges.AllowPurchaseContent)
                                    showSentence = false;
                            }

                            if (tmc.aPush && !oldMenuControls.aPush && realendcounter == 0 )
                            {
                                // Row actions: 0 starts the fade to the selection screen, 1 the
                                // highscore transition, 2 and 3 slide the menu out to a side
                                // panel.
                                if (mainMenuSelection == 0)
                                {
                                    firstFade = 1;
                                    startgame.Play();
                                }
                                if (mainMenuSelection == 1)
                                {
                                    Highscorescreen.resetWithInit(-100, -100, 0, false);
                                    highFader = 1;
                                    rollsound.Play();
                                }
                                if (mainMenuSelection == 2)
                                {
                                    // -1000 shifts the menu left and brings the credits image,
                                    // drawn 1000 pixels to the right of the menu, to the centre;
                                    // 1000 does the same for howtoplay.
                                    menuXtogo = -1000;
                                    rollsound.Play();
                                }
                                if (mainMenuSelection == 3)
                                {
                                    menuXtogo = 1000;
                                    rollsound.Play();
                                }

                                if (Guide.IsTrialMode == true)
                                {
                                    // The marketplace only opens when showSentence is false, that
                                    // is for a Live profile allowed to purchase.
                                    if (mainMenuSelection == 4 && showSentence == false)
                                    {
                                           Guide.ShowMarketplace(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                                    }
                                    if (mainMenuSelection == 5)
                                    {
                                        // Starts the 120-frame fade into the closing film strip
                                        // handled near the end of Update.
                                        realendcounter = 1;
                                        rollsound.Play();
                                    }
                                }
                                else
                                {
                                    if (mainMenuSelection == 4)
                                    {
                                        this.Exit();
                                    }
                                }

                            }
                        }

                    }

                    // firstFade counts on once started; at 30 the screen is dark and the selection
                    // screen takes over, where the menuState 1 branch keeps counting it to 60.
                    if (firstFade > 0)
                    {
                        firstFade++;
                    }
                    if (firstFade == 30)
                    {
                        menuState = 1;
                    }


                    // Highscore transition: music volume falls linearly over the first 30 frames,
                    // e.g. highFader 15 gives (30 - 15) / 30, half of Global.musicVol; at 120 the
                    // highscore music starts and the gameState 2 branch runs in this same frame.
                    if (highFader > 0)
                    {
                        highFader++;
                        if (highFader < 30)
                        {
                            MediaPlayer.Volume = (30-highFader) / 30.0f * Global.musicVol;
                        }
                        if (highFader == 120)
                        {
                            MusicManager.playHighscoreMusic();
                            highFader = 0;
                            gameState = 2;
                        }
                    }

                }


                // Closing film strip, reached only from trial mode: A opens the marketplace for an
                // eligible profile, B quits, and once the game is no longer in trial mode the menu
                // is reset with menu music.
                if (menuState == 2)
                {
                    moviescroll++;

                    //Abfrage ob der wichtige Wisch gefragt werden soll
                    if (showSentence == false && tmc.aPush && !oldMenuControls.aPush)
                    {
                        Guide.ShowMarketplace(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                    }

                    if (Guide.IsTrialMode == false)
                    {
                        MusicManager.playMenuMusic();
                        resetMenu();
                    }

                    if (tmc.bPush && !oldMenuControls.bPush)
                        this.Exit();
                }


                // Selection screen; its logic is paused entirely while a back fade runs.
                if (menuState == 1 && backTime == 0)
                {
                    if (firstFade < 60)
                    {
                        firstFade++;
                    }
                    if (secondFade > 0)
                    {
                        secondFade++;
                    }

                    // selMenuCount climbs on its own through 0-59, 61-119, 121-179 and 181-299;
                    // the strict bounds leave it parked at 60, 120 and 180 until a confirm bumps
                    // it to 61, 121 or 181.
                    if (selMenuCount < 60)
                    {
                        selMenuCount++;
                    }
                    if (selMenuCount > 60 && selMenuCount < 120)
                    {
                        selMenuCount++;
                    }
                    if (selMenuCount > 120 && selMenuCount < 180)
                    {
                        selMenuCount++;
                    }
                    if (selMenuCount > 180 && selMenuCount < 300)
                    {
                        selMenuCount++;
                    }

                    // B starts the back fade in every phase, even after the last choice has been
                    // confirmed.
                    if (tmc.bPush && !oldMenuControls.bPush)
                    {
                        backTime = 1;
                    }


                    if (tmc.aPush && !oldMenuControls.aPush)
                    {
                        // A confirm is only accepted at its stop, so presses while a page is
                        // sliding are dropped.
                        if (selMenuCount == 60)
                        {
                            //(Auswahl wird übernommen)
                            if (!Guide.IsTrialMode)
                            {
                                select.Play();
                                selMenuCount = 61;
                                manualChoserSel = 0;
                                selectedDriver = peopleChoserSel;
                            }
                            else
                            {
                                // In trial mode only the first driver (index 0) can be confirmed;
                                // A on the others is ignored.
                                if (peopleChoserSel == 0)
                                {
                                    select.Play();
                                    selMenuCount = 61;
                                    manualChoserSel = 0;
                                    selectedDriver = peopleChoserSel;
                                }
                            }
                        }
                        if (selMenuCount == 120)
                        {
                            select.Play();
                            selMenuCount = 121;
                            selectedGear = manualChoserSel;
                        }
                        if (selMenuCount == 180)
                        {
                            select.Play();
                            selMenuCount = 181;
                            // Confirming the comment option starts the swoosh-out and the
                            // 119-frame run to 300, where the race starts.
                            secondFade = 1;
                            selectedComic = manualChoserSel;
                        }
                    }
                    if (selMenuCount == 250)
                    {
                        // Menu music is ended 50 frames before the race starts.
                        MusicManager.endMenuMusic();
                    }
                    if (selMenuCount == 300)
                    {
                        //spiel startet
                        gameState = 1;
                        // Choices reach the race here: selectedDriver is 0 to 2, selectedGear and
                        // selectedComic 0 or 1, as clamped below.
                        strecke.startGame(selectedDriver, selectedGear, selectedComic);
                    }



                    ////////////Choser soll nicht jenseits der möglichkeiten spinnen/////


                    if (selMenuCount == 60 || selMenuCount == 120 || selMenuCount == 180)
                    {

                        // Left and right act only at the three stops. Both chooser indices move
                        // together; the one not in use on the current page is corrected by the
                        // pinning further down.
                        int altpeopleChoserSel = peopleChoserSel;
                        int altmanualChoserSel = manualChoserSel;

                        //Choser nach rechts
                        if (tmc.rightPush && !oldMenuControls.rightPush)
                        {
                            peopleChoserSel++;
                            manualChoserSel++;
                        }
                        // Clamping, not wrap-around: drivers stay in 0..2, the two-option pages in
                        // 0..1.
                        if (manualChoserSel > 1)
                            manualChoserSel = 1;

                        if (peopleChoserSel > 2)
                            peopleChoserSel = 2;

                        //Choser nach links
                        if (tmc.leftPush && !oldMenuControls.leftPush)
                        {
                            peopleChoserSel--;
                            manualChoserSel--;
                        }

                        if (peopleChoserSel < 0)
                            peopleChoserSel = 0;

                        if (manualChoserSel < 0)
                            manualChoserSel = 0;



                        //das ganze mit dem Sounds
                        if (selMenuCount == 60 && altpeopleChoserSel != peopleChoserSel)
                        {
                            // A sound plays only when the chooser of the current page actually
                            // moved, not when a clamp held it in place.
                            updownmenu.Play();
                        }
                        if (selMenuCount == 120 && altmanualChoserSel != manualChoserSel)
                        {
                            updownmenu.Play();
                        }
                        if (selMenuCount == 180 && altmanualChoserSel != manualChoserSel)
                        {
                            updownmenu.Play();
                        }

                    }

                    // Werte übernehmen
                    if (selectedDriver >= 0)
                    {
                        // Pinning: once a driver is confirmed, peopleChoserSel is forced back to
                        // it every frame, so left/right on later pages cannot move the driver
                        // highlight. The gear index is held the same way until frame 140, reset to
                        // 0 at 140 for the comment page, and held to the comment choice after 180.
                        peopleChoserSel = selectedDriver;
                    }
                    if (selMenuCount < 140 && selectedGear >= 0)
                    {
                        manualChoserSel = selectedGear;
                    }
                    if (selMenuCount == 140)
                    {
                        manualChoserSel = 0;
                    }

                    if (selMenuCount > 180)
                        manualChoserSel = selectedComic;

                    // Effekte für den Menuewechseln
                    // Choser schnacklig

                    peopleChoserX = peopleChoserX * 0.8f + peopleChoserSel * 237 * 0.2f;
                    // Exponential easing: each frame closes 20 percent of the gap (10 percent for
                    // the car cards). Moving from driver 0 to 1 targets 237, so peopleChoserX goes
                    // 47.4, 85.3, 115.7 and on. Draw multiplies carChoserX by 2.5, so one driver
                    // step is 592.5 pixels, the spacing of the three cards; manualChoserX targets
                    // 300 per option, the spacing of the two option images.
                    carChoserX = carChoserX * 0.9f + peopleChoserSel * 237 * 0.1f;
                    manualChoserX = manualChoserX * 0.8f + manualChoserSel * 300 * 0.2f;
                }

                // Saved for press detection on the next frame.
                oldMenuControls = tmc;
            }
            // Race: reads player one's pad directly for the analog controls and passes one frame
            // of input to strecke.updateGame.
            if (gameState == 1)
            {
                // secondFade carries over from the selection screen, arriving at about 120, and
                // runs to 200 for the swoosh-in drawn over the race.
                if (secondFade < 200)
                {
                    secondFade++;
                }




                int steering = 0;
                bool trigRight = false;
                bool trigLeft = false;

                // A trigger past 0.2 or the shoulder button on the same side sets the flag, so the
                // digital and analog inputs act the same.
                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Triggers.Right > 0.2)
                    trigRight = true;
                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.RightShoulder == ButtonState.Pressed)
                    trigRight = true;

                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Triggers.Left > 0.2)
                    trigLeft = true;
                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.LeftShoulder == ButtonState.Pressed)
                    trigLeft = true;

                // Stick X is scaled to -100..100 and negated: full right gives -100, full left
                // 100, a half push right -50. The D-pad then overrides with 100 or -100, right
                // winning when both are down.
                steering = (int) (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).ThumbSticks.Left.X * 100) * -1;

                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Left == ButtonState.Pressed)
                    steering = 100;
                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).DPad.Right == ButtonState.Pressed)
                    steering = -100;

                bool aHeld;

                // aHeld comes from the gamepad only; the keyboard has no held-A input in the race.
                if (GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)).Buttons.A == ButtonState.Pressed)
                    aHeld = true;
                else
                    aHeld = false;




                TMenuControls tmc = getMenuControls();

                bool upPressed = false;
                bool downPressed = false;
                bool pauseA = false;
                bool pauseApressed = false;
                bool pauseStartpressed = false;

             
                // Up, down and A are passed as one-frame edges. aHeld instead reports A as held.
                if (tmc.upPush && !oldMenuControls.upPush)
                {
                    upPressed = true;
                }
                if (tmc.downPush && !oldMenuControls.downPush)
                {
                    downPressed = true;
                }
                if (tmc.aPush && !oldMenuControls.aPush)
                    pauseA = true;

                // pauseApressed and pauseStartpressed split pauseA by source: Enter or A versus S
                // or Start.
                if (tmc.realApush && !oldMenuControls.realApush)
                    pauseApressed = true;

                if (tmc.realStartpush && !oldMenuControls.realStartpush)
                    pauseStartpressed = true;
                

                strecke.updateGame(trigRight, trigLeft, steering, aHeld, upPressed, downPressed, pauseA, pauseApressed, pauseStartpressed);

                // The race reports results through flags: quitting returns straight to the main
                // menu with menu music, while game over goes to the highscore screen, whose branch
                // runs later in this same Update.
                if (strecke.EVENT_QUIT_TO_MENU == true)
                {
                    resetMenu();
                    gameState = 0;
                    MusicManager.endGameMusic();
                    MusicManager.playMenuMusic();
                }
                if (strecke.EVENT_GAMEOVER == true)
                {
                    resetMenu();
                    gameState = 2;
                }
                oldMenuControls = tmc;
            }
            if (gameState == 2)
            {
                // The highscore screen gets one A press per push; when it reports counter 100 in
                // state 4, the volume lowered by highFader is restored and the menu is reset.
                TMenuControls tmc = getMenuControls();

                bool aPressed = false;
                if (tmc.aPush && !oldMenuControls.aPush)
                {
                    aPressed = true;
                }


                Highscorescreen.updateScreen(aPressed);

                if (Highscorescreen.counter == 100 && Highscorescreen.state == 4)
                {
                    MediaPlayer.Volume = 1.0f * Global.musicVol;
                    MusicManager.playMenuMusic();
                    resetMenu();  
                }

                oldMenuControls = tmc;
            }
            // Film-strip transition, run outside the gameState checks: volume steps down every 5
            // frames, e.g. at 30 to 30/60 of Global.musicVol; at 60, the dark point of the fade in
            // Draw, menuState becomes 2 and the movie theme starts; the counter stops at 120.
            if (realendcounter > 0 && realendcounter < 120)
            {
                realendcounter++;

                if (realendcounter < 60 && realendcounter % 5 == 0)
                {
                    MediaPlayer.Volume = (60 - realendcounter) / 60.0f * Global.musicVol;
                }
                if (realendcounter == 60)
                {
                    menuState = 2;
                    MusicManager.playMovieTheme();
                }
            }
        }
            else
            {
                // Inactive window: player one's vibration is set to zero and no timer advances.
                GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One),0f,0f);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Menu screens, each drawn over the skyline; Draw only reads the counters Update
            // advances.
            if (gameState == 0)
            {
                spriteBatch.Begin();

   
                
                

                skyline.draw(spriteBatch);

                

                if (menuState == -1)
                {
                    // Intro strip: tempIntro = 2000 - 15 * menuIntro moves the strip 15 pixels per
                    // frame to the left, with the four images 1280 apart; at menuIntro 200 big1 is
                    // at -1000 and big2 at 280. Black bars cover the top and bottom 160 rows and
                    // the area left of the strip; the right cover starts 5120 pixels after the
                    // strip start.
                    int tempIntro = 2000 - menuIntro * 15;

                    spriteBatch.Draw(blackfader, new Rectangle(0, 0, 1280, 160), GammaColor.gammaColor);
                    spriteBatch.Draw(blackfader, new Rectangle(0, 560, 1280, 160), GammaColor.gammaColor);

                    if(tempIntro>0)
                        spriteBatch.Draw(blackfader, new Rectangle(0, 0, tempIntro, 720), GammaColor.gammaColor);

                    if ((tempIntro) + 256 * 20 < 1280)
                        spriteBatch.Draw(blackfader, new Rectangle(tempIntro + 256 * 20, 0, 1280 - (tempIntro + 256 * 20), 720), GammaColor.gammaColor);



                    spriteBatch.Draw(big1, new Vector2((tempIntro), 160), GammaColor.gammaColor);
                    spriteBatch.Draw(big2, new Vector2((tempIntro) + 1280, 160), GammaColor.gammaColor);
                    spriteBatch.Draw(big3, new Vector2((tempIntro) + 2560, 160), GammaColor.gammaColor);
                    spriteBatch.Draw(big4, new Vector2((tempIntro) + 3840, 160), GammaColor.gammaColor);
                }

                if (menuState == 0)
                {
                    // Logo slide: minusIntro is menuIntro - 100 floored at 0, and each logo part
                    // sits logoleft² / 10 pixels from its place, so at menuIntro 250 (logoleft 50)
                    // the offset is 250, and from menuIntro 300 on both rest.
                    int minusIntro = menuIntro - 100;
                    if (minusIntro < 0)
                        minusIntro = 0;

                    int logoleft = 200 - minusIntro;
                    if (logoleft < 0)
                        logoleft = 0;

                    int logoright = 0 - minusIntro + 200;
                    if (logoright < 0)
                        logoright = 0;

                    // Panel alpha: logoadd is 240 - minusIntro clamped to 1..100 and logoadd2 =
                    // 255 - logoadd * 255 / 100. Up to menuIntro 240 the panel is transparent, at
                    // 290 (logoadd 50) alpha is 128, and from 339 it stays at 253.
                    int logoadd = 240 - minusIntro;
                    if (logoadd > 100)
                        logoadd = 100;
                    if (logoadd < 1)
                        logoadd = 1;
                    int logoadd2 = 255 - logoadd*255/100;

                    int logobonusx = 255;
                    int logobonusy = 33;

                    if (logoadd > 0)
                    {
                        // Colour channels are scaled with the alpha, as SpriteBatch's default
                        // blend expects premultiplied colours, and by gammaMultiply / 255.
                        spriteBatch.Draw(palmline, new Vector2(73 + logobonusx, logobonusy+2), new Color(logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2));
                        if (Guide.IsTrialMode == true)
                        {
                            // Trial and full mode use different menu images, matching the six and
                            // five rows Update allows.
                            spriteBatch.Draw(mainmenuback, new Vector2(459 + menuX, 340), new Color(logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2));
                        }
                        else
                        {
                            spriteBatch.Draw(mainmenuback2, new Vector2(459 + menuX, 340), new Color(logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2));
                        }


                        if (menuIntro > 300)
                        {
                            // Rows are 43 pixels apart from y 367; the markers appear only once
                            // input is unlocked after menuIntro 300.
                            spriteBatch.Draw(menumarker, new Vector2(475 + menuX, (367 + mainMenuSelection * 43)), GammaColor.gammaColor);
                        }

                        if (Guide.IsTrialMode == true)
                        {
                            spriteBatch.Draw(mainmenu, new Vector2(459 + menuX, 340), new Color(logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2));
                        }
                        else
                        {
                            spriteBatch.Draw(mainmenu2, new Vector2(459 + menuX, 340), new Color(logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2 * GammaColor.gammaMultiply / 255, logoadd2));
                        }

                    }

                    if (menuIntro > 300)
                    {
                        // The arrow bobs left by |sin(menuIntro / 10)| * 30, between 0 and 30
                        // pixels.
                        spriteBatch.Draw(mainmarker, new Vector2(509 - (int)(Math.Abs(Math.Sin(menuIntro / 10.0f) * 30.0f)) + menuX, (366 + mainMenuSelection * 43)), GammaColor.gammaColor);
                    }



                    // The side panels are laid out 1000 pixels either side of the menu, so menuX
                    // -1000 centres credits and 1000 centres howtoplay.
                    spriteBatch.Draw(credits, new Vector2((1280 - credits.Width) / 2 + menuX + 1000, 380), GammaColor.gammaColor);
                    spriteBatch.Draw(howtoplay, new Vector2((1280 - howtoplay.Width) / 2 + menuX - 1000, 340), GammaColor.gammaColor);

                    spriteBatch.Draw(oceandrive, new Vector2(logobonusx + logoleft * logoleft / 10, 65 + logobonusy), GammaColor.gammaColor);
                    spriteBatch.Draw(challenge, new Vector2(-200 + 252 + logobonusx - logoright * logoright / 10, 165 + logobonusy), GammaColor.gammaColor);


                    // Sign-in hint beside the marketplace row when the profile cannot buy.
                    if (mainMenuSelection == 4 && showSentence == true && Guide.IsTrialMode == true)
                    {
                        spriteBatch.Draw(signin, new Vector2(800, 490), GammaColor.gammaColor);
                        
                    }
                
                    int tempFader = menuIntro;
                    if (tempFader < 0)
                        tempFader = 0;

                    // Swoosh-in over the first 150 menu frames, with progress menuIntro / 150.
                    if (tempFader < 150)
                    {
                        Blending.fadeBlockSwooshIn(spriteBatch, (tempFader) / 150.0f);
                    }


                    // Fade to black for the start transition; firstFade / 30 reaches 1 when Update
                    // switches to the selection screen.
                    if (firstFade > 0)
                    {
                        Blending.fadeOut(spriteBatch, firstFade / 30.0f);
                    }
                }

                if (menuState == 1)
                {
                    // Letterbox bars 140 pixels high at top and bottom.
                    spriteBatch.Draw(blackfader, new Rectangle(0, 0, 1280, 140), GammaColor.gammaColor);
                    spriteBatch.Draw(blackfader, new Rectangle(0, 580, 1280, 140), GammaColor.gammaColor);

                    spriteBatch.Draw(bbackblend, new Vector2(1030, 625), GammaColor.gammaColor);

                    int GameplayMenuPosX = 490;
                    int GameplayMenuPosY = 120;
                    // Pulse for the white chooser overlays: sin(menuIntro / 3) * 255 + 128,
                    // ranging about -127 to 383 with a period near 19 frames.
                    int ChoserBlinking = (int)(Math.Sin(menuIntro / 3.0f) * 255 + 128);

                    // Driver page slides with (selMenuCount - 60)²: 3600 pixels right at 0, in
                    // place at 60, and off to the right again as the counter moves on (400 pixels
                    // at 80); headline and cards slide the other way. Trial mode uses the
                    // peoplenot image.
                    if (!Guide.IsTrialMode)
                        spriteBatch.Draw(people, new Vector2(GameplayMenuPosX + ((selMenuCount - 60) * (selMenuCount - 60)), GameplayMenuPosY), GammaColor.gammaColor);
                    else
                    {
                        spriteBatch.Draw(peoplenot, new Vector2(GameplayMenuPosX + ((selMenuCount - 60) * (selMenuCount - 60)), GameplayMenuPosY), GammaColor.gammaColor);
                    }

                    // Before confirmation the chooser gets the pulsing white overlay; afterwards
                    // it flashes, shown on 2 of every 4 frames.
                    if (selectedDriver == -1)
                    {
                        spriteBatch.Draw(peopleChoser, new Vector2(GameplayMenuPosX + peopleChoserX + ((selMenuCount - 60) * (selMenuCount - 60)) + 1, GameplayMenuPosY-28), GammaColor.gammaColor);
                        spriteBatch.Draw(peopleChoserWhite, new Vector2(GameplayMenuPosX + peopleChoserX + ((selMenuCount - 60) * (selMenuCount - 60)) + 1, GameplayMenuPosY-28), new Color(ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking));                        
                    }
                    else
                        if (menuIntro % 4 < 2)
                            spriteBatch.Draw(peopleChoser, new Vector2(GameplayMenuPosX + peopleChoserX + ((selMenuCount - 60) * (selMenuCount - 60)) + 1, GameplayMenuPosY-28), GammaColor.gammaColor);


                    spriteBatch.Draw(peopleheadline, new Vector2(0 - ((selMenuCount - 60) * (selMenuCount - 60)), 92), GammaColor.gammaColor);
                    // Car cards are stacked 592.5 pixels apart vertically and scrolled by
                    // carChoserX * 2.5; at driver 1 (carChoserX 237) card2 lands at y 197 and
                    // card3 at 789.5.
                    spriteBatch.Draw(card3, new Vector2(101 - ((selMenuCount - 60) * (selMenuCount - 60)), 197 + carChoserX * 2.5f), GammaColor.gammaColor);
                    spriteBatch.Draw(card2, new Vector2(101 - ((selMenuCount - 60) * (selMenuCount - 60)), 197 + carChoserX * 2.5f - 592.5f), GammaColor.gammaColor);
                    spriteBatch.Draw(card1, new Vector2(101 - ((selMenuCount - 60) * (selMenuCount - 60)), 197 + carChoserX * 2.5f - 1185.0f), GammaColor.gammaColor);

                    // Centres the pair of options, whose left edges are 300 apart, using
                    // manual.Width as the width of the right one.
                    GameplayMenuPosX = (1280 - (manual.Width + 300)) / 2;
                    GameplayMenuPosY = 220;

                    // Transmission page moves with (selMenuCount - 120)² / 2: at 100 the options
                    // sit 200 pixels low and the title 200 pixels high, meeting their places at
                    // 120.
                    spriteBatch.Draw(selecttransmission, new Vector2(640 - selecttransmission.Width / 2, 92-((selMenuCount - 120) * (selMenuCount - 120) / 2)), GammaColor.gammaColor);
                    spriteBatch.Draw(automatic, new Vector2(GameplayMenuPosX, GameplayMenuPosY + ((selMenuCount - 120) * (selMenuCount - 120) / 2)), GammaColor.gammaColor);
                    spriteBatch.Draw(manual, new Vector2(GameplayMenuPosX + 300, GameplayMenuPosY + ((selMenuCount - 120) * (selMenuCount - 120) / 2)), GammaColor.gammaColor);


                    // The gear chooser is drawn until 140, the frame at which Update resets
                    // manualChoserSel to 0 for the comment page.
                    if (selMenuCount < 140)
                    {
                        if (selectedGear == -1)
                        {
                            spriteBatch.Draw(manualChoser, new Vector2(GameplayMenuPosX + manualChoserX, GameplayMenuPosY + ((selMenuCount - 120) * (selMenuCount - 120) / 2)), GammaColor.gammaColor);
                            spriteBatch.Draw(manualChoserWhite, new Vector2(GameplayMenuPosX + manualChoserX, GameplayMenuPosY + ((selMenuCount - 120) * (selMenuCount - 120) / 2)), new Color(ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking));
                        }
                        else
                            if (menuIntro % 4 < 2)
                                spriteBatch.Draw(manualChoser, new Vector2(GameplayMenuPosX + manualChoserX, GameplayMenuPosY + ((selMenuCount - 120) * (selMenuCount - 120) / 2)), GammaColor.gammaColor);
                    }

                    int effectX=0;
                    int effectY=0;

                    // Comment page: before 180 it comes in from the sides with effectX =
                    // (selMenuCount - 180)² / 2 (200 pixels at 160); after 180 it leaves
                    // vertically by the same formula.
                    if (selMenuCount < 180)
                        effectX = (selMenuCount - 180) * (selMenuCount - 180) / 2;
                    else
                        effectY = (selMenuCount - 180) * (selMenuCount - 180) / 2;

                    spriteBatch.Draw(drivercomments, new Vector2(640 - drivercomments.Width / 2-effectX, 92-effectY), GammaColor.gammaColor);
                    spriteBatch.Draw(showcomments, new Vector2(GameplayMenuPosX+ effectX, GameplayMenuPosY + effectY), GammaColor.gammaColor);
                    spriteBatch.Draw(hidecomments, new Vector2(GameplayMenuPosX + 300 + effectX, GameplayMenuPosY + effectY), GammaColor.gammaColor);

                    // Comment chooser from 140 on, sharing manualChoserSel and manualChoserX with
                    // the gear chooser.
                    if (selMenuCount >= 140)
                    {
                        if (selectedComic == -1)
                        {
                            spriteBatch.Draw(manualChoser, new Vector2(GameplayMenuPosX + manualChoserX + effectX, GameplayMenuPosY + effectY), GammaColor.gammaColor);
                            spriteBatch.Draw(manualChoserWhite, new Vector2(GameplayMenuPosX + manualChoserX + effectX, GameplayMenuPosY + effectY), new Color(ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking * GammaColor.gammaMultiply / 255, ChoserBlinking));
                        }
                        else
                            if (menuIntro % 4 < 2)
                                spriteBatch.Draw(manualChoser, new Vector2(GameplayMenuPosX + manualChoserX + effectX, GameplayMenuPosY + effectY), GammaColor.gammaColor);
                    }
                    
                    // (firstFade - 30) / 30 goes from about 0 to 1 as firstFade climbs from 30 to
                    // 60.
                    if (firstFade < 60)
                    {
                        Blending.fadeIn(spriteBatch, (firstFade - 30) / 30.0f);
                    }

                    if (secondFade > 0)
                    {
                        // Swoosh-out toward the race with progress secondFade / 100, complete 100
                        // frames after the last confirm.
                        Blending.fadePictureBlockSwooshOut(spriteBatch, Highscorescreen.overdrive, (secondFade) / 100.0f);            
                    }

                }


                // Highscore transition: fade out over highFader 1 to 60, then show the highscore
                // background and fade in over 61 to 120.
                if (highFader > 0)
                {
                    if (highFader <= 60)
                    {
                        Blending.fadeOut(spriteBatch, highFader / 60.0f);
                    }
                    if (highFader > 60)
                    {
                        spriteBatch.Draw(Highscorescreen.hintergrund, new Vector2(0, 0), GammaColor.gammaColor);
                        Blending.fadeIn(spriteBatch, (highFader-60) / 60.0f);
                    }
                }

                spriteBatch.End();

            }

            // Film strip on a cleared screen; menuState 2 is only entered from the menu, so the
            // clear wipes what the menu block drew this frame.
            if (menuState == 2)
            {
                GraphicsDevice.Clear(Color.Black);

                spriteBatch.Begin();

                // Frames are 950 pixels apart and scroll 5 pixels per update; the offset wraps
                // every 950 * 13 = 12350 pixels, 2470 updates, and with 33 frames drawn the
                // pattern repeats without a jump.
                int moviespeed=5;
                for (int i = 0; i < (bilder.Length * 2) + 5; i++)
                {
                    spriteBatch.Draw(bilder[i % (bilder.Length-1)], new Vector2((-i * 950 + (moviescroll*moviespeed % (950 * (bilder.Length - 1)))) + 500, 82), GammaColor.gammaColor);
                }
                spriteBatch.Draw(leisteup, new Vector2(0, 0-5), GammaColor.gammaColor);
                spriteBatch.Draw(leistedown, new Vector2(0, 692), GammaColor.gammaColor);

                // movieeck images every 50 pixels along the top and bottom bands; taking the
                // scroll modulo 50 makes the row loop, and starting at i = -2 keeps the left edge
                // covered.
                for (int i = -2; i < 40; i++)
                {
                    spriteBatch.Draw(movieeck, new Vector2(i * 50 + (moviescroll*moviespeed % 50), 35), GammaColor.gammaColor);
                    spriteBatch.Draw(movieeck, new Vector2(i * 50 + (moviescroll*moviespeed % 50), 649), GammaColor.gammaColor);
                }

                spriteBatch.Draw(abselectend, new Vector2(770, 108), GammaColor.gammaColor);

                // Sign-in hint over the strip when the profile cannot buy.
                if (showSentence && Guide.IsTrialMode == true)
                {
                    spriteBatch.Draw(signin, new Vector2(820, 70), GammaColor.gammaColor);
                }


                spriteBatch.End();
            }

            //Spool animation
            if (realendcounter > 0 && realendcounter < 120)
            {
                // Fade out for the first 60 frames of the film-strip transition, fade in for the
                // rest.
                spriteBatch.Begin();

                if (realendcounter < 60)
                {
                    Blending.fadeOut(spriteBatch, realendcounter / 60.0f);
                }
                else
                {
                    Blending.fadeIn(spriteBatch, (realendcounter-60) / 60.0f);
                }


                spriteBatch.End();
            }



            if (backTime > 0)
            {
                spriteBatch.Begin();

                // The dark point at 30 matches the resetBackMenu call in Update.
                if (backTime < 30)
                {
                    Blending.fadeOut(spriteBatch, backTime / 30.0f);
                }
                else
                {
                    Blending.fadeIn(spriteBatch, (backTime-30) / 30.0f);
                }


                spriteBatch.End();
            }


            // in die Highscores
            if (gameState == 2)
            {
                // Highscore screen, drawn entirely by Highscorescreen.
                spriteBatch.Begin();
                Highscorescreen.drawScreen(spriteBatch);
                spriteBatch.End();
            }
                    
            

           
           
                      

            if (gameState == 1)
            {
                // Race: background, street and HUD, then the swoosh-in, with strecke.drawPause
                // last so whatever it draws sits on top.
                GraphicsDevice.Clear(Color.Black);
                
                spriteBatch.Begin();

                strecke.drawBack(spriteBatch);
                strecke.drawStreet(spriteBatch);
                strecke.drawGUI(spriteBatch);

                if (secondFade < 200)
                {
                    // (secondFade - 100) / 100 is about 0.2 when the race begins and 1 at 200,
                    // after which the swoosh is no longer drawn.
                    Blending.fadePictureBlockSwooshIn(spriteBatch, Highscorescreen.overdrive, (secondFade-100) / 100.0f);
                }

                strecke.drawPause(spriteBatch);

                spriteBatch.End();
            }


            if (gameState == -1)
            {
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();

                spriteBatch.Draw(logo, new Vector2(640 - logo.Width / 2, 200), GammaColor.gammaColor);
                // Press-start is shown for 60 of every 120 frames, one second on and one second
                // off at 60 updates per second.
                if (titleFrames % (120 * 1) < (120 / 2))
                    spriteBatch.Draw(pressstart, new Vector2(640 - pressstart.Width / 2, 450), GammaColor.gammaColor);


                spriteBatch.End();
            }
            if (gameState == -5)
            {
                GraphicsDevice.Clear(Color.Black);
                // Logo and press-start fade with infade: setblur = 255 - infade * 255 / 100, so
                // infade 50 gives 128; press-start also flickers, 5 frames on and 5 off.
                int setblur = 255-infade*255/100;

                spriteBatch.Begin();

                spriteBatch.Draw(logo, new Vector2(640 - logo.Width / 2, 200), new Color(setblur,setblur,setblur,setblur));
                if (infade % 10 < 5)
                    spriteBatch.Draw(pressstart, new Vector2(640 - pressstart.Width / 2, 450), new Color(setblur, setblur, setblur, setblur));


                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
