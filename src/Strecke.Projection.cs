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
        public void startGame(int whichCar, int manual, int comic)
        {
            showmirror = true;
            if (comic == 1) showmirror = false;

            musicwait = (60 * 4)+1;
            lastmusic = 0;

            EVENT_QUIT_TO_MENU = false;
            EVENT_GAMEOVER = false;

            carTyp = whichCar;
                         if (whichCar == 0) carTyp = 2;
                         if (whichCar == 2) carTyp = 0;
            
            motorInstance[0].Volume = 0.0f;
            motorInstance[0].Play();
            motorInstance[1].Volume = 0.0f;
            motorInstance[1].Play();
            motorInstance[2].Volume = 0.0f;
            motorInstance[2].Play();
            
            enemyInstance[0].Volume = 0.0f;
            enemyInstance[1].Volume = 0.0f;
            enemyInstance[2].Volume = 0.0f;
            enemyInstance[0].Play();
            enemyInstance[1].Play();
            enemyInstance[2].Play();

            checkpointInstance.Volume = Global.soundVol;
            driftSoundInstance.Volume = 0.0f;
            driftSoundInstance.Play();
            driftSoundGo = 0;
            schaltSoundInstance.Volume = 0.5f * Global.soundVol;
            
            startWait = -100;
            
            musicSel = 0;
            musicSelY = 0.0f;

            manualAutomatic = false;
            if (manual == 0) manualAutomatic = true;
            gear = false;

            pauseMode = false;
            pauseSelect = 0;
            pauseSelectY = 0.0f;

            startBloedsinn = 0;
            startSoundFade = 100;

            lenkWait = 0;
            gasWait = 0;
            drift = 0.0f;
            gearswitchwait = 0;

            aktLevel = 0;
            
            resetgame(carTyp);
        }

        public TXYZ getP(float pos)
        {
            ocarcount = 0;
            int sid = (int)(pos / 100);
            float spos = pos % 100;

            TXYZ p;
            p.x = 0;
            p.y = 0;
            p.z = 0;
            p.w = 0;
            if (stripeField[sid].endHWinkel == stripeField[sid].startHWinkel)
            {
                p.z = (stripeField[sid].endZ - stripeField[sid].startZ) * spos / 100 + stripeField[sid].startZ;
            }
            else
            {
                float realwinkel = (stripeField[sid].endHWinkel - stripeField[sid].startHWinkel) * spos / 100 + stripeField[sid].startHWinkel;
                p.z = stripeField[sid].rStartHZ - (float)System.Math.Cos(realwinkel * (Math.PI / 180)) * stripeField[sid].Hradius;
            }

            if (stripeField[sid].endWinkel == stripeField[sid].startWinkel)
            {
                p.x = (stripeField[sid].endX - stripeField[sid].startX) * spos / 100 + stripeField[sid].startX;
                p.y = (stripeField[sid].endY - stripeField[sid].startY) * spos / 100 + stripeField[sid].startY;
            }
            else
            {
                float realwinkel = (stripeField[sid].endWinkel - stripeField[sid].startWinkel) * spos / 100 + stripeField[sid].startWinkel;
                p.x = stripeField[sid].rStartX - (float)System.Math.Sin(realwinkel * (Math.PI / 180)) * stripeField[sid].radius;
                p.y = stripeField[sid].rStartY - (float)System.Math.Cos(realwinkel * (Math.PI / 180)) * stripeField[sid].radius;
            }

            return p;
        }

        protected float getWinkel1(float youPos)
        {
            TXYZ youP = getP(youPos + 5);
            TXYZ youP2 = getP(youPos - 5);
            return (float)(-System.Math.Atan2((youP.y - youP2.y), (youP.x - youP2.x)) + Math.PI / 2);
        }

        protected float getWinkel2(float youPos)
        {
            TXYZ youP = getP(youPos + 5);
            TXYZ youP2 = getP(youPos - 5);
            return (float)System.Math.Atan2((youP.z - youP2.z), 2);
        }

        protected TXYZ getCurve(float youPos, float farPos, float winkel1, float winkel2)
        {
            TXYZ farPos1 = getP(farPos);
            TXYZ youP = getP(youPos);
            TXYZ farPos2 = new TXYZ();
            farPos2.x = farPos1.x - youP.x;
            farPos2.y = farPos1.y - youP.y;
            farPos2.z = farPos1.z - youP.z;

            TXYZ ffarPos = new TXYZ();
            float pn1x = farPos2.x * (float)Math.Cos(winkel1) - farPos2.y * (float)Math.Sin(winkel1);
            ffarPos.y = farPos2.x * (float)Math.Sin(winkel1) + farPos2.y * (float)Math.Cos(winkel1);
            ffarPos.x = pn1x + MyXpos;

            float fpos = farPos % 100;
            int psid = (int)(farPos / 100);
            int psid1 = psid + 1;
            ffarPos.w = ((sizeDesc[psid1] - sizeDesc[psid]) * fpos / 100 + sizeDesc[psid]);

            ffarPos.z = farPos2.z * (float)Math.Cos(winkel2) - (farPos - youPos) * (float)Math.Sin(winkel2) / 5;

            return ffarPos;
        }

        protected void stripe(SpriteBatch sb, int y, int size, int x, int height, int st, int add)
        {
            int px1 = halfwidth + x - size / 2;
            int px2 = halfwidth + x + size / 2;
            if (px1 > 0) sb.Draw(myStripe, new Rectangle(0, y, px1, height), new Rectangle(0, (st * 4) + add, 2, 1), GammaColor.gammaColor);
            if (px2 < wwidth) sb.Draw(myStripe, new Rectangle(px2, y, wwidth - px2, height), new Rectangle(1021, (st * 4) + add, 2, 1), GammaColor.gammaColor);
            sb.Draw(myStripe, new Rectangle(px1, y, size, height), new Rectangle(0, (st * 4) + add, 1024, 1), GammaColor.gammaColor);
        }

        protected void pixel(SpriteBatch sb, int x, int y)
        {
            sb.Draw(myStripe, new Rectangle(x, y, 1, 1), new Rectangle(0, 0, 1, 1), GammaColor.gammaColor);
        }

        public void drawCar(SpriteBatch sb, float winkel1, float winkel2)
        {
            int diffy = 0;
            int brakeX = 0;
            if (justBrake) brakeX = 700;

            if (carTyp >= 1)
                if (MySpeed < (confMaxSpeed1 * (4.0f / 100)))
                    if (genUpdate % 4 < 2)
                        diffy = 1;

            TXYZ nar = getCurve(MyPosition, (10 + MyPosition), winkel1, winkel2);

            int kurve = 0;
            int carY = 530;
            int carpos = -49;
            int kurvex = 0;

            bool kurverechts = false;
            float spd = MySpeed;
            float spdfrom = 2.0f;
            if (spd < 0.01f) spd = 0.01f;
            if (spd > spdfrom) spd = spdfrom;
            float realsteer = MyCarSteer * spd;

            if (carTyp <= 1)
            {
                if (realsteer > 10 * spdfrom)
                    if (realsteer <= 30 * spdfrom)
                    {
                        kurve = 1;
                        kurverechts = true;
                        kurvex = 7;
                    }
                if (realsteer > 30 * spdfrom)
                {
                    kurve = 2;
                    kurverechts = true;
                    kurvex = 14;
                }

                if (realsteer < -10 * spdfrom)
                    if (realsteer >= -30 * spdfrom)
                    {
                        kurve = 1;
                        kurverechts = false;
                        kurvex = -7;
                    }
                if (realsteer < -30 * spdfrom)
                {
                    kurve = 2;
                    kurverechts = false;
                    kurvex = -14;
                }
            }
            else
            {
                if (realsteer > 10 * spdfrom)
                    if (realsteer <= 30 * spdfrom)
                    {
                        kurve = 1;
                        kurverechts = true;
                        kurvex = 7;
                    }
                if (realsteer > 30 * spdfrom)
                {
                    kurve = 2;
                    kurverechts = true;
                    kurvex = 10;
                }

                if (realsteer < -10 * spdfrom)
                    if (realsteer >= -30 * spdfrom)
                    {
                        kurve = 1;
                        kurverechts = false;
                        kurvex = -7;
                    }
                if (realsteer < -30 * spdfrom)
                {
                    kurve = 2;
                    kurverechts = false;
                    kurvex = -10;
                }
            }
            if (MyCornerDriftMode) {
                kurve = 3;
                if(realsteer >0){
                    kurverechts = true;
                }else{
                    kurverechts = false;
                }
            }

            if(System.Math.Abs(drift)>0.05 )
                if(System.Math.Abs(initDrift)>0.12 )
            {
                kurve = 4;
                if(drift >0){
                    kurverechts = false;
                }else{
                    kurverechts = true;
                }
            }

            if (carTyp == 0)
            {
                carY = 523;
                int kwx = 115;
                int kwx2 = -kurve * 2;
                int kwx3 = kurve * 2;

                int kwx4 = -kurve * 2;
                int kwx5 = kurve * 2;

                int krad = (int)(MyPosition) % 2;
                if (kurve < 4)
                {
                    sb.Draw(fcar, new Rectangle(halfwidth - 176 + kurvex, carY + carpos + 145, 366, 90), new Rectangle(312, 0, 366, 90), GammaColor.gammaColor);
                }

                if (kurve == 0)
                {
                    sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20, 64, 128), new Rectangle(krad * 64, 0, 64, 128), GammaColor.gammaColor);
                    sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20, 64, 128), new Rectangle(64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                }
                else
                {
                    if (kurverechts)
                    {
                        sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                        sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                    }
                    else
                    {
                        sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                        sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                    }
                }

                if (kurve < 4)
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(brakeX, kurve * 206, 312, 206), GammaColor.gammaColor);

                    }
                    else
                    {
                        sb.Draw(fcar, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(312 + brakeX, kurve * 206, -312, 206), GammaColor.gammaColor);
                        sb.Draw(fcar, new Rectangle(halfwidth - 156 + kurvex + 111, carY + carpos + diffy + 100, 100, 60), new Rectangle(316, kurve * 206 + 100, 100, 60), GammaColor.gammaColor);
                    }
                }
                else
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar, new Rectangle(halfwidth - 196 + kurvex - 60, carY + carpos + 15, 392, 200), new Rectangle(0, 823, 392, 200), GammaColor.gammaColor);
                    }
                    else
                    {
                        sb.Draw(fcar, new Rectangle(halfwidth - 196 + kurvex + 60, carY + carpos + 15, 392, 200), new Rectangle(392, 823, -392, 200), GammaColor.gammaColor);
                    }
                }
            }

            if (carTyp == 1)
            {
                int kwx = 115;
                int kwx2 = -kurve;
                int kwx3 = kurve;

                int kwx4 = -kurve;
                int kwx5 = kurve;

                int krad = (int)(MyPosition) % 2;
                if (kurve < 4)
                {
                    sb.Draw(fcar2, new Rectangle(halfwidth - 176 + kurvex, carY + carpos + 145, 366, 90), new Rectangle(312, 0, 366, 90), GammaColor.gammaColor);
                }

                if (kurve == 0)
                {
                    sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20, 64, 128), new Rectangle(krad * 64, 0, 64, 128), GammaColor.gammaColor);
                    sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20, 64, 128), new Rectangle(64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                }
                else
                {
                    if (kurve < 4)
                        if (kurverechts)
                        {
                            sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                            sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                        }
                        else
                        {
                            sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                            sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                        }
                }

                if (kurve < 4)
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar2, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(brakeX, kurve * 206, 312, 206), GammaColor.gammaColor);

                    }
                    else
                    {
                        sb.Draw(fcar2, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(312 + brakeX, kurve * 206, -312, 206), GammaColor.gammaColor);
                        sb.Draw(fcar2, new Rectangle(halfwidth - 156 + kurvex + 111, carY + carpos + diffy + 100, 100, 60), new Rectangle(316, kurve * 206 + 100, 100, 60), GammaColor.gammaColor);
                    }
                }
                else
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar2, new Rectangle(halfwidth - 196 + kurvex - 60, carY + carpos + 15, 392, 200), new Rectangle(0, 823, 392, 200), GammaColor.gammaColor);
                    }
                    else
                    {
                        sb.Draw(fcar2, new Rectangle(halfwidth - 196 + kurvex + 60, carY + carpos + 15, 392, 200), new Rectangle(392, 823, -392, 200), GammaColor.gammaColor);
                    }

                }
   
            }

            if (carTyp == 2)
            {
                int kwx = 115;
                int kwx2 = -kurve;
                int kwx3 = kurve;

                int kwx4 = -kurve;
                int kwx5 = kurve;

                int krad = (int)(MyPosition) % 2;
                if (kurve < 4)
                {
                    sb.Draw(fcar3, new Rectangle(halfwidth - 176 + kurvex, carY + carpos + 145, 366, 90), new Rectangle(312, 0, 366, 90), GammaColor.gammaColor);
                }

                if (kurve == 0)
                {
                    sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20, 64, 128), new Rectangle(krad * 64, 0, 64, 128), GammaColor.gammaColor);
                    sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20, 64, 128), new Rectangle(64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                }
                else
                {
                    if (kurve < 4)
                        if (kurverechts)
                        {
                            sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                            sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + krad * 64, 0, 64, 128), GammaColor.gammaColor);
                        }
                        else
                        {
                            sb.Draw(reifen, new Rectangle(halfwidth - kwx - 32 - kwx5 + kurvex, carY + 20 - kwx3, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                            sb.Draw(reifen, new Rectangle(halfwidth + kwx - 32 + kwx4 + kurvex, carY + 20 - kwx2, 64, 128), new Rectangle(kurve * 128 + 64 + krad * 64, 0, -64, 128), GammaColor.gammaColor);
                        }
                }
                if (kurve < 4)
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar3, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(brakeX, kurve * 206, 312, 206), GammaColor.gammaColor);

                    }
                    else
                    {
                        sb.Draw(fcar3, new Rectangle(halfwidth - 156 + kurvex, carY + carpos + diffy, 312, 206), new Rectangle(312 + brakeX, kurve * 206, -312, 206), GammaColor.gammaColor);
                        sb.Draw(fcar3, new Rectangle(halfwidth - 156 + kurvex + 114, carY + carpos + diffy + 100, 100, 60), new Rectangle(316, kurve * 206 + 100, 100, 60), GammaColor.gammaColor);
                    }
                }
                else
                {
                    if (kurverechts == false)
                    {
                        sb.Draw(fcar3, new Rectangle(halfwidth - 196 + kurvex - 60, carY + carpos + 15, 392, 200), new Rectangle(0, 823, 392, 200), GammaColor.gammaColor);
                    }
                    else
                    {
                        sb.Draw(fcar3, new Rectangle(halfwidth - 196 + kurvex + 60, carY + carpos + 15, 392, 200), new Rectangle(392, 823, -392, 200), GammaColor.gammaColor);
                    }

                }
            }
        }
        public void drawBack(SpriteBatch sb)
        {
            float cameradistance = 5.0f / (2.0f / halfheight);
            float winkel1 = getWinkel1(MyPosition);
            float winkel2 = getWinkel2(MyPosition);
            TXYZ nar = getCurve(MyPosition, cameradistance + MyPosition, winkel1, winkel2);

            //upscroll
            int scrollUp = (int)(((nar.z + camUp) * multiplier) / cameradistance);

            double tw = winkel1;
            tw += Math.PI / 2;

            tw %= 2 * Math.PI;
            double skyScroll = -(tw / (2 * Math.PI)) * 5 * 2048f;
            tw = -(tw / (2 * Math.PI)) * 6 * 2048f;

            hintergrund.drawBack(sb, (int)(tw), (int)(skyScroll), scrollUp + halfheight);
        }
    }
}
