/*
 * Per-frame game logic for one race on the Strecke track. updateGame is the entry point each
 * frame: it runs the pause menu, or the music-select menu and start countdown, or the live race.
 * During the race it calls updateCar before updateCars, then adds MySpeed to MyPosition, so both
 * see the position from before this frame's move. updateCar handles the player's car: checkpoints,
 * time, gears, engine sound, steering, track edges, side objects, corner drift and contact with
 * traffic. updateCars moves up to 50 traffic cars relative to the player, changes their lanes and
 * respawns them. The structs hold track side data, curve samples and traffic state shared with the
 * rest of the class.
 */
using System;



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace WindowsPhoneGame2
{
    partial class Strecke
    {
        /// <summary>
        /// Four lanes of roadside objects for one stripe type, indexed by the 16 sub-slots of a
        /// 100-unit tile. updateCar reads a nonzero s value as a signed lateral offset and a
        /// positive e value as a solid object.
        /// </summary>
        public struct TSideDesc
        {    
            public float[] s1;        
            public float[] s2;
            public float[] s3;
            public float[] s4;
            
            public int[] e1;        
            public int[] e2;
            public int[] e3;
            public int[] e4;
        }



        /// <summary>
        /// Geometry and angle data for one street segment. Its fields are not read by the update
        /// code.
        /// </summary>
        public struct TStreetTile
           {
              public float startX;
              public float startY;
              public float startZ;
              public float endX;
              public float endY;
              public float endZ;
              public float radius;
              public float Hradius;

              public float rStartX;
              public float rStartY;
              public float rStartHX;
              public float rStartHZ;

              public int startWinkel;
              public int endWinkel;
              public int startHWinkel;
              public int endHWinkel;
              public int startSize;
              public int endSize;
              public int[] s;
           }
        
        /// <summary>
        /// Point returned by getCurve. updateCar uses w as the road width at that point and keeps
        /// the car within w/2 + 1 of the centre.
        /// </summary>
        public struct TXYZ
            {
                public float x;
                public float y;
                public float z;
                public float w;
            }
        
        public struct TZoomSprite 
        {
              public int sourceX;
              public int sourceY;
            
              public int sourceW;
              public int sourceH;
              
              public float scaleFac;
              public float upFac;
              
              public bool mirror;

          }

        /// <summary>
        /// One traffic car. position.y is its distance ahead of the player: positive means ahead,
        /// negative means behind. position.x is a lateral value kept within ±0.6 and turned into
        /// road units as x/2*w. Each frame the car moves forward by speed/2 + addspeed.
        /// </summary>
        public struct Tcar
        {
            public TXYZ position;
            public int typ;
            /// <summary>
            /// Target for speed. The car gains 0.1 per frame until it reaches it.
            /// </summary>
            public float maxspeed;
            public float speed;
            /// <summary>
            /// Impulse from a collision with the player. It decays by 8% per frame in updateCars.
            /// </summary>
            public float addspeed;

            /// <summary>
            /// Lane-change direction: 1 moves x up, -1 moves it down, 0 holds the lane. dirwait
            /// counts the frames until a new direction is chosen.
            /// </summary>
            public int dirmode;
            public int dirwait;

            /// <summary>
            /// Source-offset adjustments set during avoidance for typ 3 and 6. updateCars resets
            /// them to 0 at the start of each frame.
            /// </summary>
            public int addSX;
            public int addSY;
            /// <summary>
            /// Frames during which this car ignores new contact with the player.
            /// </summary>
            public int crashwait;
        }

        /// <summary>
        /// Advances the player's car by one frame. accel and brake are the pedal inputs and
        /// leftright is the steering target that MyCarSteer moves toward. The method changes
        /// MySpeed, MyXpos, drift and the steer state, and sets sound volumes, particles and
        /// gamepad vibration. It does not change MyPosition; updateGame does that afterwards.
        /// </summary>
        public void updateCar(bool accel,bool brake,int leftright)
        {

            if (sorrycount > 0) {
                sorrycount--;
            }

            // Checkpoints sit every 8000 units. The first is offset by 200 and later ones by 300.
            // For example, MyPosition 8200 gives (8200-200)/8000 = 1, and 16300 gives
            // (16300-300)/8000 = 2.
            int newCheck;
            if (MyPosition < (12000))
            {
                newCheck = ((int)MyPosition-200)/8000;
            }
            else
            {
                newCheck = ((int)MyPosition - 300) / 8000;
            }



            // Only one checkpoint is counted per frame. The score bonus is the remaining playTime
            // times 100, so arriving with more time left earns more.
            if (newCheck > checkpointsdriven)
            {
                checkpointsdriven++;
                checkpointcounter = 120;
                bonusdisplay = playTime*100;
                addScore = addScore + playTime*100;

                if (checkpointsdriven < 7)
                {
                    
                    checkpointInstance.Play();
                    checkpointspeechInstance.Play();

                    // In trial mode only the first checkpoint grants the full addtime. Checkpoints
                    // 2 to 6 grant 30 and start a 300-frame sorrycount.
                    if (!Guide.IsTrialMode)
                    {
                        playTime += addtime;
                    }
                    else
                    {
                        if (checkpointsdriven < 2)
                        {
                            playTime += addtime;
                        }
                        else
                        {
                            playTime += 30;
                            sorrycount = 300;
                        }                        
                    }
                }

                // The seventh checkpoint ends the race. playedThrough blocks acceleration from
                // then on and stops the clock in updateGame.
                if (checkpointsdriven == 7)
                {
                    checkpointInstance.Play();
                    playedThrough = true;
                }

            }

            if (checkpointcounter > 0)
            {
                checkpointcounter--;
            }


            float confAccelte;
            float confDeAccelte;
            float confMaxSpeedte;
            float accelBalance = 0f;
            if (playTime <= 0) accel = false;
            if (playedThrough) accel = false;

            justBrake = brake;


            if (!gear)
            {
                confAccelte = confAccel1;
                confDeAccelte = confDeAccel1;
                confMaxSpeedte = confMaxSpeed1;    
                // accelBalance is the speed as a fraction of the gear's top speed, scaled and
                // capped at 1. It crossfades the two engine loops. For example, at half of
                // confMaxSpeed1 it is 0.45: instance 0 gets volume 0.55*0.55 and pitch 0, and
                // instance 2 gets 0.45*0.55 and pitch 0.14.
                accelBalance = ((MySpeed / confMaxSpeed1)*0.9f);
                if (accelBalance > 1f) accelBalance = 1f;
            }
            else
            {
                confAccelte = confAccel2;
                confDeAccelte = confDeAccel2;
                confMaxSpeedte = confMaxSpeed2;
                accelBalance = ((MySpeed / confMaxSpeed2)*0.95f);
                if (accelBalance > 1f) accelBalance = 1f;
            }


            // The automatic gearbox shifts only while accelerating. Up and down shifts share one
            // threshold, 90% of first gear's top speed.
            if (manualAutomatic)
            {
                if (accel) 
                {
                    if (!gear && MySpeed > confMaxSpeed1*0.9f) {                        
                        switchGear();
                    }
                    if (gear && MySpeed <= confMaxSpeed1*0.9f) {                        
                        switchGear();
                    }
                }
            }

            float motorSoundvol = 0.55f;

            // During the countdown, revving in updateGame sets startBloedsinn between 0 and 60,
            // which drives the engine sound from 0 to 1 while the car stays still.
            if (startBloedsinn > 0)
            {
                accelBalance = startBloedsinn / 60f;
            }


            motorInstance[0].Volume = (1f - accelBalance) * motorSoundvol * Global.soundVol;
            motorInstance[0].Pitch = accelBalance - 0.45f;
            motorInstance[2].Volume = (accelBalance) * motorSoundvol * Global.soundVol;
            motorInstance[2].Pitch = (accelBalance - 0.25f) * 0.7f;


            // Drift, the sideways push from impacts, decays by 3% per frame. For example, 0.1
            // becomes 0.097.
            drift = drift*0.97f;
            if (Math.Abs(drift) < 0.01) initDrift = 0f;
            MyXpos += drift;


            if (lenkWait > 0) lenkWait--;
            if (gasWait > 0) gasWait--;

            if (brake) accel = false;            
            // Acceleration adds the gear's step and then applies its drag factor. Above top speed
            // the speed eases 5% per frame back toward the limit. For example, 1.1 with a limit of
            // 1.0 becomes 1.095, ignoring the step.
            if (accel && gasWait == 0)
            {
                MySpeed += confAccelte;
                MySpeed = MySpeed * confDeAccelte;
                if (MySpeed > confMaxSpeedte)
                {
                    MySpeed = MySpeed*0.95f + confMaxSpeedte*0.05f;                        
                }
            }
            else
            {
                // Coasting loses 0.0075 per frame and braking loses another 0.02. Each applies
                // only above a small floor, so the speed never goes much below zero.
                if (MySpeed > 0.015) { MySpeed -= 0.0075f; }
                if (brake && MySpeed > 0.02) MySpeed -= 0.02f;                 
            }



            // Turn rate grows with speed. This factor is clamped to 0.01–1.8, so the car still
            // turns slightly when stopped and does not turn too sharply at high speed.
            float speedFactor = MySpeed;
            if (speedFactor < 0.01f) speedFactor = 0.01f;
            if (speedFactor > 1.8f) speedFactor = 1.8f;

            // The steer value moves toward the input by carHandling per frame. It is held at 0
            // while lenkWait runs after a side hit.
            if (MyCarSteer > leftright) MyCarSteer = MyCarSteer - carHandling;
            if (MyCarSteer < leftright) MyCarSteer = MyCarSteer + carHandling;
            if (lenkWait > 0) MyCarSteer = 0;

            // Samples the road centre at the car, 1 unit behind and 20 units ahead. diffc1, the
            // lateral shift over that span, measures how sharply the road bends here.
            float r1 = getWinkel1(MyPosition);
            float r2 = getWinkel2(MyPosition);
            TXYZ pos1 = getCurve(MyPosition, MyPosition, r1, r2);
            TXYZ pos2 = getCurve(MyPosition, MyPosition - 1, r1, r2);
            TXYZ pos4 = getCurve(MyPosition, MyPosition + 20, r1, r2);


            float diffc1 = pos4.x - pos2.x;

            particles.updateParts(diffc1, MySpeed);


            float MyCarRotSpeed = MyCarSteer * 0.0005f * speedFactor;



            // Only speed above half the gear's top speed produces the curve push. For example,
            // diffc1 = 0.5 with 0.2 over half speed gives addSteerRest = -0.014, which moves
            // MyXpos by +0.014 per frame when it is subtracted below.
            float overHalfSpeed = MySpeed - (confMaxSpeedte / 2f);
            if (overHalfSpeed < 0f) overHalfSpeed = 0f;

            float addSteerRest = diffc1 * 0.14f * overHalfSpeed * (-1);


          
            float rumbleleft = 0;
            float rumbleright = 0;
            // Within 0.1 of either road edge the car is on the rumble strip. Above 40% of top
            // speed it loses 5% per frame, and both motors vibrate at 0.3 times the speed ratio,
            // with a minimum of 0.05.
            if (MyXpos > pos1.w / 2 - 0.1 || MyXpos < -pos1.w / 2 + 0.1)
            {
                if (MySpeed > (confMaxSpeedte * 0.4f)) MySpeed *= 0.95f;
                    
                    float addright = 0.3f * (MySpeed / confMaxSpeedte);
                    float addleft = 0.3f * (MySpeed / confMaxSpeedte);

                    if (addright < 0.05f) addright = 0.05f;
                    if (addleft < 0.05f) addleft = 0.05f;
                    rumbleleft = addleft;
                    rumbleright = addright;                    
            }

            if (playTime <= 0)
            {
                rumbleleft = 0f;
                rumbleright = 0f;
            }



            // Hard limit: the car never goes more than 1 unit past either edge of the road.
            if (MyXpos > pos1.w / 2 + 1)
            {
                MyXpos = pos1.w / 2 + 1;
            }

            if (MyXpos < -pos1.w / 2 - 1)
            {
                MyXpos = -pos1.w / 2 - 1;
            }





            // The track is split into 100-unit tiles, each with 16 slots of 6.25 units, and the
            // lookup is taken 3 units behind the car. For example, MyPosition 253 gives tile 2 and
            // slot (250*0.16) % 16 = 8.
            int oldPos = (int)((MyPosition - 3) / 100);
            int mindif = (int)(((MyPosition - 3) * 0.16) % 16);

            debugInt = mindif;



            bool sideCol = false;

            // For each of the four side lanes the stored offset is pushed outward by half the
            // tile's size. A hit counts when it lies within 0.3 of -MyXpos, because side offsets
            // and MyXpos use opposite signs.
            float aSide = sideDescs[stripeDesc[oldPos]].s1[mindif];

            if(aSide > 0) aSide = aSide + sizeDesc[oldPos] / 2;
            if(aSide < 0) aSide = aSide - sizeDesc[oldPos] / 2;

            if (sideDescs[stripeDesc[oldPos]].e1[mindif] > 0 && Math.Abs(aSide - MyXpos * (-1)) < 0.3f && aSide != 0f) sideCol = true;

            aSide = sideDescs[stripeDesc[oldPos]].s2[mindif];

            if(aSide > 0) aSide = aSide + sizeDesc[oldPos] / 2;
            if(aSide < 0) aSide = aSide - sizeDesc[oldPos] / 2;
             
            if (sideDescs[stripeDesc[oldPos]].e2[mindif] > 0 && Math.Abs(aSide - MyXpos * (-1)) < 0.3f && aSide != 0f) sideCol = true;

            aSide = sideDescs[stripeDesc[oldPos]].s3[mindif];
            if(aSide > 0) aSide = aSide + sizeDesc[oldPos] / 2;
            if(aSide < 0) aSide = aSide - sizeDesc[oldPos] / 2;
            if (sideDescs[stripeDesc[oldPos]].e3[mindif] > 0 && Math.Abs(aSide - MyXpos * (-1)) < 0.3f && aSide != 0f) sideCol = true;

            aSide = sideDescs[stripeDesc[oldPos]].s4[mindif];
            if(aSide > 0) aSide = aSide + sizeDesc[oldPos] / 2;
            if(aSide < 0) aSide = aSide - sizeDesc[oldPos] / 2;
            if (sideDescs[stripeDesc[oldPos]].e4[mindif] > 0 && Math.Abs(aSide - MyXpos * (-1)) < 0.3f && aSide != 0f) sideCol = true;

            if (sideCol)
            {

                // Below a fifth of top speed a hit gives a fixed push of (max/5)*0.1 back toward
                // the road centre. It stops the car and locks gas and steering for 80 frames.
                if (MySpeed < confMaxSpeedte/5)
                {
                    if (MyXpos < 0f)
                    {
                        drift = (confMaxSpeedte / 5) * 0.1f;
                        initDrift = drift;
                        MySpeed = 0f;
                        lenkWait = 80;
                        gasWait = 80;
                        
                    }
                    else
                    {
                        drift = -(confMaxSpeedte / 5) * 0.1f;
                        initDrift = drift;
                        MySpeed = 0f;
                        lenkWait = 80;
                        gasWait = 80;
                        
                    }

                }
                else 
                { 
                
                // At higher speed the push is MySpeed*0.1, capped at (max/5)*0.2. For example,
                // MySpeed 1.5 with max 2 gives 0.15, capped to 0.08. The lock lasts 80 frames on
                // the negative side and 40 on the positive side.
                if (MyXpos < 0f)
                {
                    drift = MySpeed * 0.1f;
                    if (drift > (confMaxSpeedte / 5f) * 0.2) drift = (confMaxSpeedte / 5f) * 0.2f;

                    initDrift = drift;
                    MySpeed = 0f;
                    lenkWait = 80;
                    gasWait = 80;
                    
                }
                else
                {
                    
                    drift = -MySpeed * 0.1f;
                    if (drift < -(confMaxSpeedte / 5f) * 0.2) drift = -(confMaxSpeedte / 5f) * 0.2f;

                    initDrift = drift;
                    MySpeed = 0f;
                    lenkWait = 40;
                    gasWait = 40;
                    
                }
                
                }
                
                // The impact sound volume follows the push strength, |drift|*3, clamped to 0.1–1.
                // For example, drift 0.08 gives 0.24.
                var volto = Math.Abs(drift*3f);
                if(volto > 1) volto = 1f;
                if(volto < 0.1f) volto = 0.1f;
                borderInstance.Volume = volto * Global.soundVol;
                borderInstance.Play();
            }
            



            MyCornerDriftMode = false;
            // Corner drift needs a sharp bend (|diffc1| > 0.4) and more than 80% of second gear's
            // top speed in either gear. Steering normally stays in effect unless the steer value
            // passes 50 in the bend's sign: over 50 for a negative bend, under -50 for a positive
            // one.
            if (Math.Abs(diffc1) > 0.4f)
            {
                if (MySpeed > confMaxSpeed2*0.8)
                {
                    bool calcDrift = true;

                    if(diffc1 < 0f && MyCarSteer <= 50)
                    {
                        MyXpos = MyXpos + MyCarRotSpeed - addSteerRest;
                        calcDrift = false;
                    }
                    if(diffc1 > 0f && MyCarSteer >= -50)
                    {
                        MyXpos = MyXpos + MyCarRotSpeed - addSteerRest;
                        calcDrift = false;
                    }



                    // While drifting the lateral move is cut to 30% for moderate bends below 0.7
                    // and to 10% above 1.2. Between 0.7 and 1.2 the car does not move sideways at
                    // all. Particles are added at two fixed screen points on even frames.
                    if (calcDrift)
                    {
                        if (genUpdate % 2 == 0)
                        {
                            particles.addPart(750, 670);
                            particles.addPart(530, 670);

                        }

                        if (Math.Abs(diffc1) < 0.7)
                        {
                            MyXpos = MyXpos + ((MyCarRotSpeed - addSteerRest) * 0.3f);
                        }
                        if (Math.Abs(diffc1) > 1.2)
                        {
                            MyXpos = MyXpos + ((MyCarRotSpeed - addSteerRest) * 0.1f);
                        }
                    }
                    MyCornerDriftMode = calcDrift;
                }
                else
                {
                    MyXpos = MyXpos + MyCarRotSpeed - addSteerRest;
                }
            }
            else
            {
                MyXpos = MyXpos + MyCarRotSpeed - addSteerRest;
            }

            // The drift sound ramps up or down by 20 per frame between 0 and 80, giving at most
            // 0.8 of the sound volume. Below 10% of top speed it cuts out at once.
            if (MyCornerDriftMode)
            {
                if (driftSoundGo < 80)
                {
                    driftSoundGo += 20;
                }
            }
            else
            {
                if (driftSoundGo > 0) driftSoundGo -= 20;
            }

            if (MySpeed < confMaxSpeedte*0.1) driftSoundGo = 0;

            driftSoundInstance.Volume = (driftSoundGo / 100f)*Global.soundVol;

            // Wheelspin particles appear on odd frames while a gear change is pending under
            // throttle, or during the launch phase once the race has started.
            if (gearswitchwait > 0 && accel != false) {
                if (genUpdate % 2 == 1) {
                    particles.addPart(750, 670);                    
                    particles.addPart(530, 670);
                }
            }
            else if (anfahrt > 0 && startWait >= 227)
            {
                if (genUpdate % 2 == 1)
                {
                    particles.addPart(750, 670);
                    particles.addPart(530, 670);
                }
            }


            // Pulling away from nearly standing starts a 40-frame launch; updateGame counts
            // anfahrt down.
            if (accel && anfahrt == 0 && MySpeed < 0.1 && startWait >= 227)
            {
                anfahrt = 40;
                schaltSoundInstance.Play();
            }


            float[] enemyActVol = new float[3];
            float[] enemyActPan = new float[3];
            float[] enemyActPitch = new float[3];

            enemyActVol[0] = 0f; enemyActVol[1] = 0f; enemyActVol[2] = 0f;
            enemyActPan[0] = 0f; enemyActPan[1] = 0f; enemyActPan[2] = 0f;
            enemyActPitch[0] = 0f; enemyActPitch[1] = 0f; enemyActPitch[2] = 0f;

            int enemycount = 0;

            // The three engine-sound slots go to the first three cars by index that lie between 5
            // behind and 50 ahead. For example, a car 25 ahead plays at 1 - 25/50.1 ≈ 0.50, and
            // one 2.5 behind at about 0.5. Pan is 0.3 times the car's offset from the player in
            // road units, clamped to ±1.
            for (int i = 0; i < 50; i++)
            {
                if (enemycount <= 2 && cars[i].position.y < 50f && cars[i].position.y > -5f)
                {
                    if (cars[i].position.y >= 0f) enemyActVol[enemycount] = 1f - (cars[i].position.y / 50.1f);
                    if (cars[i].position.y < 0f) enemyActVol[enemycount] = (5f + cars[i].position.y) / 5.01f;


                    var panto = (cars[i].position.x / 2 * pos1.w - MyXpos * (-1)) * 0.3f;
                    if (panto > 1f) panto = 1f;
                    if (panto < -1f) panto = -1f;
                    enemyActPan[enemycount] = panto;

                    enemycount++;


                }



                // A traffic car 5–9 units ahead, within 0.7 road units sideways and outside its
                // crashwait counts as contact. Its per-frame speed is speed/2, the same units as
                // MySpeed.
                if (cars[i].position.y < 9f && cars[i].position.y > 5f && cars[i].crashwait == 0)
                {
                    var realx = cars[i].position.x / 2 * pos1.w - MyXpos * (-1);


                    if (Math.Abs(realx) < 0.7f)
                    {
                        // The player is faster and hits the car from behind. The car gets the
                        // speed difference as addspeed. The player loses twice the difference, at
                        // least 40% of MySpeed. For example, car speed 1.0 and MySpeed 1.2 give
                        // deadDiff 1.4: MySpeed drops to 0 and rumble is (int)(60*1.4*0.4) = 33.
                        if (cars[i].speed / 2 < MySpeed)
                        {
                            cars[i].addspeed = (cars[i].speed / 2 - MySpeed) * (-1);
                           
                            float soundvol = cars[i].addspeed;
                            if (soundvol < 0) soundvol = 0f;
                            if (soundvol > 1f) soundvol = 1f;

                            otherCarInstance.Volume = soundvol * Global.soundVol;
                            otherCarInstance.Play();


                            float deadDiff = Math.Abs(cars[i].speed / 2 - MySpeed)*2f;
                            if (deadDiff < 0.4 * MySpeed) deadDiff = 0.4f * MySpeed;
                            

                            MySpeed -= deadDiff;
                            if (MySpeed < 0) MySpeed = 0;

                            cars[i].crashwait = 20;

                            

                            rumble = (int)(60f * Math.Abs(deadDiff) * 0.4);
                            if(rumble > 100) rumble = 100;

                            drift = realx * deadDiff * 0.1f;
                            initDrift = drift;


                        }
                        else
                        {
                            // The car is as fast or faster and hits the player from behind. The
                            // player gains a tenth of deadDiff and is pushed 0.1 sideways away
                            // from it. The car gets a third of the remaining difference.
                            float deadDiff = Math.Abs(cars[i].speed / 2 - MySpeed)*2f;
                            if (deadDiff < 0.4 * MySpeed) deadDiff = 0.4f * MySpeed;

                            MySpeed += deadDiff / 10;
                            cars[i].crashwait = 10;


                            rumble = 20;

                            if (realx > 0)
                            {
                                drift = 0.1f;
                            }
                            else
                            {
                                drift = -0.1f;
                            }
                            initDrift = drift;

                            cars[i].addspeed = (cars[i].speed / 2 - MySpeed) / 3;


                        }


                    }

                }
            }

            // Vibration from contact overrides the rumble-strip values and fades by 2 per frame.
            // The gamepad takes rumble/100, so 100 means full strength.
            if (rumble == 0)
            {
                GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), rumbleleft, rumbleright);
            }
            else
            {
                rumble = rumble - 2;
                if (rumble < 0) rumble = 0;
                GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), rumble / 100f, rumble / 100f);
            }


            enemyInstance[0].Volume = enemyActVol[0] * Global.soundVol;
            enemyInstance[1].Volume = enemyActVol[1] * Global.soundVol;
            enemyInstance[2].Volume = enemyActVol[2] * Global.soundVol;
            enemyInstance[0].Pitch = enemyActPitch[0];
            enemyInstance[1].Pitch = enemyActPitch[1];
            enemyInstance[2].Pitch = enemyActPitch[2];
            enemyInstance[0].Pan = enemyActPan[0];
            enemyInstance[1].Pan = enemyActPan[1];
            enemyInstance[2].Pan = enemyActPan[2];



        }

        /// <summary>
        /// Moves and respawns all 50 traffic cars for one frame relative to the player. Cars
        /// between 500 and 1000 behind are parked and take no part in lane changes. How many cars
        /// are allowed in the active band from 100 behind to 500 ahead rises from 0 to 10 over the
        /// first 8000 units. For example, MyPosition 4000 allows 5.
        /// </summary>
        public void updateCars()
        {
            if (MyPosition < 8000)
            {
                ocarcount = (int)MyPosition * 10 / 8000;
            }

            if (MyPosition >= 8000)
            {

                ocarcount = 10;

            }


            // Score is the distance past the 93-unit start offset plus the accumulated checkpoint
            // bonuses.
            realScore = (int)MyPosition - 93 + addScore;

            // Counts the cars now in the active band. The count is taken once, before the moves
            // below, and every respawn decision this frame compares against it.
            int freecounter = 0;

            for (int i = 0; i < 50; i++)
            {
                if (cars[i].crashwait > 0) cars[i].crashwait--;

                if (cars[i].position.y >= (-100) && cars[i].position.y < 500) freecounter++;
            
            }

            for (int i = 0; i < 50; i++)
            {
                cars[i].addSX = 0;
                cars[i].addSY = 0;
                bool jump = false;

                if (cars[i].position.y < -500 && cars[i].position.y > (-1000))
                {
                    jump = true;
                }


                // Positions are relative: the player's step is subtracted and the car's own step,
                // speed/2 + addspeed, is added. speed rises by 0.1 per frame until it reaches
                // maxspeed.
                cars[i].position.y -= MySpeed;
                cars[i].position.y = cars[i].position.y + (cars[i].speed/2 + cars[i].addspeed);

                if(cars[i].speed < cars[i].maxspeed) cars[i].speed += 0.1f;

                cars[i].addspeed = cars[i].addspeed*0.92f;


                if (!jump)
                {

                    if (cars[i].dirwait > 0) cars[i].dirwait--;

                    // Every 100–199 frames an active car re-picks its direction, with a 50% chance
                    // of holding its lane. Near the centre (|x| < 0.4) left and right are equally
                    // likely. Further out it keeps heading toward its own side 75% of the time.
                    if (cars[i].dirwait == 0)
                    {
                        cars[i].dirwait = 100 + random.Next(100);

                        var rnum = random.Next(100);

                        if (rnum < 50)
                        {
                            if (cars[i].position.x < 0.4f && cars[i].position.x > (-0.4f))
                            {
                                if (random.Next(100) < 50) cars[i].dirmode = 1;
                                else cars[i].dirmode = -1;

                            }

                            if (cars[i].position.x >= 0.4f)
                            {
                                if (random.Next(100) < 75)
                                    cars[i].dirmode = 1;
                                else
                                    cars[i].dirmode = -1;

                            }

                            if (cars[i].position.x <= (-0.4f))
                            {
                                if (random.Next(100) < 75)
                                    cars[i].dirmode = -1;
                                else
                                    cars[i].dirmode = 1;
                            }

                        }
                        else
                        {
                            cars[i].dirmode = 0;
                        }
                    }

                    // Compares this car against all 49 others. A slower car within 0.2 sideways
                    // and up to 17 units ahead makes it steer toward the centre and blend 10% of
                    // its speed toward that car's speed.
                    for (int j = 0; j < 50; j++)
                    {
                        if (i != j)
                        {

                            if ((Math.Abs(cars[i].position.x - cars[j].position.x) < 0.2) && (cars[j].position.y < (cars[i].position.y + 17)) && cars[j].position.y > cars[i].position.y && cars[j].speed < cars[i].speed)
                            {
                                if (cars[i].position.x > 0f)
                                {
                                    cars[i].dirmode = -1;
                                }
                                else
                                {
                                    cars[i].dirmode = 1;
                                }
                                cars[i].speed = cars[j].speed * 0.1f + cars[i].speed * 0.9f;
                                if (cars[i].typ == 3)
                                {
                                    cars[i].addSX = -1226;
                                    cars[i].addSY = -1063;
                                }
                                if (cars[i].typ == 6)
                                {
                                    cars[i].addSX = 1502;
                                    cars[i].addSY = -881;
                                }
                            }


                            // Closer than 12 units, the same test sets this car's speed exactly to
                            // the slower car's, replacing the blend above for that pair.
                            if ((Math.Abs(cars[i].position.x - cars[j].position.x) < 0.2) && (cars[j].position.y < (cars[i].position.y + 12)) && cars[j].position.y > cars[i].position.y && cars[j].speed < cars[i].speed)
                            {

                                if (cars[i].position.x > 0f)
                                {
                                    cars[i].dirmode = -1;
                                }
                                else
                                {
                                    cars[i].dirmode = 1;
                                }
                                cars[i].speed = cars[j].speed;
                                if (cars[i].typ == 3)
                                {
                                    cars[i].addSX = -1226;
                                    cars[i].addSY = -1063;
                                }
                                if (cars[i].typ == 6)
                                {
                                    cars[i].addSX = 1502;
                                    cars[i].addSY = -881;
                                }



                            }





                        }

                    }


                    // Lane changes move 0.005 per frame and are clamped to ±0.6.
                    if (cars[i].dirmode == 1) cars[i].position.x += 0.005f;
                    if (cars[i].dirmode == -1) cars[i].position.x -= 0.005f;

                    if (cars[i].position.x > 0.6f) cars[i].position.x = 0.6f;
                    if (cars[i].position.x < -0.6f) cars[i].position.x = -0.6f;


                }




                // A parked car that has risen above -500 either enters just behind the player,
                // 10–109 behind, if fewer than ocarcount cars were active, or is parked again
                // 500–899 behind.
                if (jump && cars[i].position.y >= (-500))
                {
                    if (freecounter < ocarcount)
                    {
                        cars[i].position.y = -10 - random.Next(100);
                    }
                    else
                    {
                        cars[i].position.y = -500 - random.Next(400);
                    }

                }


                // A car more than 500 ahead gets the same choice: enter just behind the player, or
                // be parked.
                if (cars[i].position.y > 500)
                {
                    if (freecounter < ocarcount)
                    {
                        cars[i].position.y = -10 - random.Next(100);
                    }
                    else
                    {
                        cars[i].position.y = -500 - random.Next(400);
                    }

                }

                // A car more than 1000 behind can re-enter 400–499 ahead of the player if there is
                // room; otherwise it is parked again.
                if (cars[i].position.y < (-1000))
                {
                    if (freecounter < ocarcount)
                    {
                        cars[i].position.y = random.Next(100) + 400;
                    }
                    else
                    {
                        cars[i].position.y = -500 - random.Next(400);
                    }
                }
                if (cars[i].position.y > 500)
                {
                    if (freecounter < ocarcount)
                    {
                        cars[i].position.y = -10 - random.Next(100);
                    }
                    else
                    {
                        cars[i].position.y = -500 - random.Next(400);
                    }

                }
            }
        }




        /// <summary>
        /// Called once per frame with the input state. up and down move menu selections, start
        /// confirms, and realStart opens the pause menu during the race. The stages are chosen by
        /// pauseMode and startWait: pause menu, music menu and countdown while startWait &lt; 227,
        /// and the live race from 227 on. genUpdate counts frames in every stage.
        /// </summary>
        public void updateGame(bool accel, bool brake, int leftright, bool swPush, bool up, bool down, bool start,bool realA,bool realStart)
        {

            // A music change from MusicManager is recorded as lastmusic and starts a 241-frame
            // musicwait, which the race stage counts down.
            if (MusicManager.musicChange > 0)
            {

                lastmusic = MusicManager.musicChange;
                musicwait = 241;
            }


            // Two-entry pause menu: 0 resumes and 1 quits to the menu. The highlight eases 20% per
            // frame toward pauseSelect*40.
            if (pauseMode)
            {
                GamePad.SetVibration(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), 0f, 0f);

                

                int oldPauseSelect = pauseSelect;

                if (up)
                {
                    if (pauseSelect == 1)
                    {
                        pauseSelect = 0;                       
                    }
                }

                if (down)
                {
                    if (pauseSelect == 0)
                    {
                        pauseSelect = 1;                      
                    }
                }

                if (oldPauseSelect != pauseSelect) updownsound.Play();

                pauseSelectY = pauseSelectY * 0.8f + (pauseSelect * 40f) * 0.2f;
                
                // Resuming restores sound and music volumes from the Recover values, which were
                // zeroed when the pause began.
                if (start && pauseSelect == 0)
                {
                    //bestätigen
                    pauseMode = false;

                    realroll.Play();
                    Global.soundVol = Global.soundVolRecover;
                    Global.musicVol = Global.musicVolRecover;
                    MediaPlayer.Volume = Global.musicVol;
                }


                // Quitting raises EVENT_QUIT_TO_MENU and stops every loop. pauseMode stays true,
                // so no race update runs before the screen changes.
                if (start && pauseSelect == 1)
                {
                    //bestätigen
                    
                    realroll.Play();
                    Global.soundVol = Global.soundVolRecover;
                    Global.musicVol = Global.musicVolRecover;
                    MediaPlayer.Volume = Global.musicVol;
                    
                    EVENT_QUIT_TO_MENU = true;

                    pauseMode = true;

                    motorInstance[0].Stop();
                    motorInstance[1].Stop();
                    motorInstance[2].Stop();
                    enemyInstance[0].Stop();
                    enemyInstance[1].Stop();
                    enemyInstance[2].Stop();
                    driftSoundInstance.Stop();
                    atstartInstance.Stop();
                    crowdInstance.Stop();
                    
                   
                    
                }
            }
            else
            {

                if (showmirror)
                {
                    mirrortalk.update(MySpeed, MyPosition);
                }

                // startSoundFade at 100 starts the start ambience and a silent crowd loop once. It
                // is then set to 99, so this runs only once.
                if (startSoundFade == 100)
                {
                    atstartInstance.Play();
                    atstartInstance.Volume = (1f * Global.soundVol);

                    startSoundFade = 99;

                    crowdInstance.Volume = 0f;
                    crowdInstance.Play();
                }


                // startWait below 0 counts up to 0, stays at 0 while the music menu is open, and
                // counts up from 1 after start is pressed. It stops at 227, because the counting
                // only happens inside this block.
                if (startWait < 227)
                {
                    musicSelY = musicSelY * 0.6f + (musicSel * 33.5f) * 0.4f;
                    

                    //davor
                    if (startWait < 0) startWait++;
                    if (startWait > 0) startWait++;

                    if (startWait == 0)
                    {
                        if (mplayval > 0) mplayval--;
                        var oldMusicSel = musicSel;


                        // Five music entries, 0–4, clamped at both ends. Entries 1–3 preview a
                        // track when selected; entries 0 and 4 keep the player stopped.
                        if (down)
                        {
                            musicSel++;
                        }

                        if (musicSel > 4) musicSel = 4;

                        if (up)
                        {
                            musicSel--;

                        }

                        if (musicSel < 0) musicSel = 0;

                        if (oldMusicSel != musicSel)
                        {
                            updownsound.Play();
                            mplayval = 10;

                            if (musicSel == 1)
                            {
                                MusicManager.playDemoPIR();
                            }

                            if (musicSel == 2)
                            {
                                MusicManager.playDemoBRAZIL();
                            }
                            if (musicSel == 3)
                            {
                                MusicManager.playDemoELECTRIC();
                            }



                        }

                        if (musicSel == 0) MediaPlayer.Stop();
                        if (musicSel == 4) MediaPlayer.Stop();

                        // Confirming starts the countdown. lastmusic gets the chosen track number,
                        // with entry 0 counted as track 1.
                        if (start)
                        {

                            rollsound.Play();

                            startWait = 1;
                           
                            MediaPlayer.Stop();

                            if (musicSel == 0) lastmusic = 1;
                            if (musicSel == 1) lastmusic = 1;
                            if (musicSel == 2) lastmusic = 2;
                            if (musicSel == 3) lastmusic = 3;
                        }
                    }

                    //wenn gewählt
                    if (startWait > 1)
                    {
                        // After confirming, holding the accelerator revs the engine by 2 per
                        // frame, reaching 60 in 30 frames. updateCar is called with accel false,
                        // so the car does not move.
                        if (accel)
                        {
                            if (startBloedsinn < 60)
                            {
                                startBloedsinn += 2;
                            }
                        }
                        if (!accel)
                        {
                            if (startBloedsinn > 0)
                            {
                                startBloedsinn -= 2;
                            }
                        }

                        updateCar(false, brake, 0);
                    }
                    else
                    {
                        updateCar(false, false, 0);
                    }

                    // Countdown timeline in frames after confirm: ready at 125, a tone at 175, go
                    // and the game music at 225. startGameMusic gets musicSel - 1, so -1 to 3.
                    if (startWait == 125)
                    {
                        readyInstance.Play();
                        t1Instance.Play();
                    }

                    if (startWait == 175)
                    {
                        t1sound.Play();
                    }

                    if (startWait == 225)
                    {
                        t2Instance.Play();
                        goInstance.Play();


                        MusicManager.startGameMusic(musicSel - 1);
                    }

                    // Switches the e2 value of slot 15 in side descriptor 11 to 28, 29 and 30 for
                    // the three countdown phases. Because the value is positive, updateCar treats
                    // it as a solid side object throughout.
                    if (startWait > 125 && startWait <= 175)
                    {
                        sideDescs[11].e2[15] = 28;
                    }
                    if (startWait > 175 && startWait <= 225)
                    {
                        sideDescs[11].e2[15] = 29;
                    }
                    if (startWait > 225)
                    {
                        sideDescs[11].e2[15] = 30;
                    }


                }

                if (startWait >= 227)
                {


                    // The start ambience fades out over the 99 frames after the race begins and
                    // then stops.
                    if (startSoundFade > 0)
                    {
                        startSoundFade--;
                        atstartInstance.Volume = (startSoundFade / 100f) * Global.soundVol;

                        if (startSoundFade == 0) atstartInstance.Stop();
                    }

                    if (musicwait > 0) musicwait--;


                    // The crowd grows by 1 per frame, up to 60, while the current or next tile is
                    // stripe type 1, and fades otherwise. Its volume is crowdVolume/80, at most
                    // 0.75.
                    crowdInstance.Volume = (crowdVolume / 80f) * Global.soundVol;

                    int tile = (int)(MyPosition / 100);

                    if (stripeDesc[tile] == 1 || stripeDesc[tile + 1] == 1)
                    {
                        if (crowdVolume < 60) crowdVolume += 1;
                    }
                    else
                    {
                        if (crowdVolume > 0) crowdVolume -= 1;
                    }

                    // Pausing zeroes the global volumes and every loop. Resume restores them from
                    // the Recover values.
                    if (realStart && !pauseMode)
                    {
                        pauseMode = true;
                        realroll.Play();

                        Global.musicVol = 0f;
                        Global.soundVol = 0f;

                        motorInstance[0].Volume = 0f;
                        motorInstance[1].Volume = 0f;
                        motorInstance[2].Volume = 0f;
                        enemyInstance[0].Volume = 0f;
                        enemyInstance[1].Volume = 0f;
                        enemyInstance[2].Volume = 0f;
                        driftSoundInstance.Volume = 0f;
                        atstartInstance.Volume = 0f;
                        crowdInstance.Volume = 0f;

                        MediaPlayer.Volume = 0f;
                    }

                    // The clock loses one unit of playTime every 60th frame and stops once the
                    // race is finished.
                    secCount++;
                    if (secCount % 60 == 0 && !playedThrough) playTime--;
                    // End sequence: during frames 1–99 the music fades out; at 100 every loop
                    // stops and the high-score music starts at full volume. At 330 the high-score
                    // screen is set up with distance, score, carTyp+1 and whether the race was
                    // finished, and EVENT_GAMEOVER is raised.
                    if (endCounter > 0)
                    {
                        if (endCounter <= 100)
                        {
                            MediaPlayer.Volume = (1f - endCounter / 100f) * Global.musicVol;
                            if (endCounter == 100)
                            {
                                motorInstance[0].Stop();
                                motorInstance[1].Stop();
                                motorInstance[2].Stop();
                                enemyInstance[0].Stop();
                                enemyInstance[1].Stop();
                                enemyInstance[2].Stop();
                                driftSoundInstance.Stop();
                                atstartInstance.Stop();
                                crowdInstance.Stop();
                                MusicManager.endGameMusic();
                                MusicManager.playHighscoreMusic();
                                MediaPlayer.Volume = 1f * Global.musicVol;
                            }
                        }
                        endCounter++;
                        if (endCounter == 330)
                        {

                            if (!playedThrough)
                            {
                                Highscorescreen.resetWithInit((int)(MyPosition - 93), realScore, carTyp + 1, false);
                            }
                            else
                            {
                                Highscorescreen.resetWithInit((int)(MyPosition - 93), realScore, carTyp + 1, true);
                            }
                            EVENT_GAMEOVER = true;                            
                        }

                    }

                    // The end sequence starts only once the car has nearly stopped, with
                    // MySpeed*130 < 5, that is MySpeed below about 0.038, after time ran out or
                    // the finish was reached. The endCounter == 0 test starts it only once.
                    if (playTime <= 0 && (MySpeed * 130f) < 5f && endCounter == 0)
                    {

                        if (showmirror)
                        {
                            mirrortalk.endTime();
                        }

                        endCounter++;
                    }


                    if (playedThrough && (MySpeed * 130f) < 5f && endCounter == 0)
                    {
                        endCounter++;
                    }
                    




                    // Revving is only for the countdown and is reset during the race. swPush
                    // shifts gear by hand only when the automatic is off.
                    startBloedsinn = 0;
                    if (gearswitchwait > 0) gearswitchwait--;
                    if (anfahrt > 0) anfahrt--;
                    if (swPush && !manualAutomatic) switchGear();

                    // updateCar must run before updateCars, because contact and sound use traffic
                    // positions from before this frame's relative move. The background gets the
                    // 8000-unit section index, and only then does the car advance by MySpeed.
                    updateCar(accel, brake, leftright);
                    updateCars();
                    hintergrund.updateBack((int)MyPosition / 8000);

                    MyPosition += MySpeed;

                }


                






            }



            // Frame counter that sets the even/odd particle pattern in updateCar.
            genUpdate++;
        }
   
    }
}
