/*
 * Renders one frame of a pseudo-3D driving view with its on-screen overlays, and sets up or
 * changes the driving state those drawings read. drawStreet walks depth rows from far to near. For
 * each row it fills the road's screen rows with stripes, then places roadside sprites and bucketed
 * traffic cars, so nearer scenery covers farther scenery; it ends with drawCar and the particles.
 * drawGUI draws banners, digit counters, gauges and fades on top, and calls drawRadio while
 * startWait is below 100; drawPause adds the pause menu. Positions are projected as value *
 * multiplier / depth, offset by halfwidth or halfheight, with curve offsets from getCurve.
 * resetgame sets the car tuning, traffic and counters these methods read, and switchGear toggles
 * the gear they display.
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
        /// Depth row i stands for depth 5 * halfheight / i, so higher indexes are nearer; with
        /// halfheight 360, row 10 is depth 180 and row 180 is depth 10.
        /// </summary>
        public void drawStreet(SpriteBatch sb)
        {
            // Snapshot of the position, so every getCurve call and segment lookup in this frame
            // uses the same value.
            float MyPosition2 = MyPosition;

            // Cars are bucketed by the same depth-row index used for the road, so with halfheight
            // 360 a car whose position.y is 180 lands in row 1800 / 180 = 10.
            int[] carsOnRow = new int[halfheight+1];
            int[,] rowCars = new int[halfheight+50, 50];
            for (int i = 0; i < halfheight + 1; i++) { carsOnRow[i] = 0; }
            for (int i = 0; i < 50; i++) 
            {
                // Inverse of the row-depth formula with position.y as distance ahead. Cars behind
                // (negative y) give a negative w, and cars at most 5 units ahead give w of at
                // least halfheight; the test below skips both.
                int w =(int)(5f * halfheight / cars[i].position.y);
                if (w < halfheight && w>0) 
                {
                    // Bucket cars by row so they can be drawn interleaved with the road rows. Slot
                    // 0 of each row is never used; entries start at index 1. The second dimension
                    // of rowCars is 50, so with all 50 cars on one row the last index would be 50.
                    carsOnRow[w]++; 
                    rowCars[w, carsOnRow[w]] = i;
                }
            }
 
            // The two angles are computed once and passed to every getCurve call, so all curve
            // points in the frame agree.
            float winkel1 = getWinkel1(MyPosition2);
            float winkel2 = getWinkel2(MyPosition2); 

            // One curve point per depth row; index 0 is never written, and the slice loop below
            // reads only indexes 2 and up.
            TXYZ[] cp = new TXYZ[halfheight];

            float rowDepth;
            for (int i = 1; i < halfheight; i++)
            {
                // E.g. i = 36 with halfheight 360 gives 5 / 0.1 = 50.
                rowDepth = (5f / ((float)i / halfheight));
                cp[i] = getCurve(MyPosition2, rowDepth + MyPosition2, winkel1, winkel2);
            }

            // One slice per pair of neighbouring depth rows, j far and j + 1 near, taken from far
            // to near, so later drawing covers earlier drawing. j stops at halfheight - 2 so cp[j
            // + 1] stays inside the array.
            for (int j = 2; j < halfheight - 1; j++) 
            {
                float farDepth = (5f / ((float)j / halfheight));
                float nearDepth = (5f / (((float)j + 1) / halfheight));

                TXYZ p1 = cp[j];
                TXYZ p2 = cp[j+1];

                // Projects each end of the slice to a screen row offset from halfheight; the
                // curve's vertical value z plus camUp gives the height relative to the eye.
                int nearRow = (int)((p2.z + camUp) * multiplier / nearDepth);
                int farRow = (int)((p1.z + camUp) * multiplier / farDepth);

                // Number of screen rows the slice spans; 0 when both ends round to the same row.
                // When nearRow is below farRow the fill loop runs zero times and the slice draws
                // no road rows.
                int diff = nearRow - farRow;

                // Fills every screen row between the two projected ends, so a slice covering
                // several pixels leaves no gaps.
                for (int n = farRow; n <= nearRow; n++) 
                {
                    float lineDepth;
                    if (diff != 0)
                    {
                        // Interpolates the row index between j and j + 1 by the fraction of screen
                        // rows passed, then converts back to depth; e.g. j = 36, halfheight 360,
                        // halfway through gives index 36.5 and depth 1800 / 36.5, about 49.3.
                        lineDepth = 5f / ((j + (float)(n - farRow) / diff) / halfheight);
                    }
                    else
                    {
                        // A slice covering a single screen row takes the midpoint depth, which
                        // also avoids dividing by diff = 0.
                        lineDepth = (5f / ((j + 0.5f) / halfheight));
                    }
                    // Track segments are 100 units long; e.g. depth 49.3 at position 130 gives
                    // 179.3 / 100, segment 1.
                    int street = (int)((lineDepth + MyPosition2) / 100);
                    
                    TXYZ cp_neu = getCurve(MyPosition2, lineDepth + MyPosition2, winkel1, winkel2);

                    // Detail rises with distance in steps of 50 units and is capped at 3; e.g.
                    // depth 120 gives 2.
                    int stripeDetail = (int)(lineDepth / 50);
                    if (stripeDetail > 3) { stripeDetail = 3; }

                    // Width comes from cp_neu.w and horizontal offset from cp_neu.x, both scaled
                    // by multiplier / lineDepth. The pattern index ((position + depth) % 16) / 4
                    // cycles 0 to 3 every 4 units of distance, so stripes move as the position
                    // advances; e.g. distance 37 gives 5 / 4 = 1.
                    stripe(sb, halfheight + n, (int)(cp_neu.w * (multiplier / lineDepth)), (int)(cp_neu.x * multiplier / lineDepth), 1,
                        stripeField[street].s[((int)((MyPosition2 + lineDepth) % 16) / 4)], stripeDetail);
                    
                }

                // Roadside object slots are 100/16 = 6.25 units apart. nearSlot..farSlot are the
                // slot indices falling inside this slice, e.g. depth 100 to 125 gives slots 16 to
                // 19.
                int nearSlot = (int)(nearDepth / 100 * 16f);
                int farSlot = (int)(farDepth / 100 * 16f);

                // Walks slots from the farthest down to the nearest, so within a slice nearer
                // sprites are drawn over farther ones.
                for (int l = farSlot - 1; l >= nearSlot; l--) 
                {
                    // MyPosition2 * 0.16 turns the position into slots (16 per 100 units), so
                    // sidepos is this slot's index 0 to 15 in its segment's pattern.
                    int sidepos = (int)((l + MyPosition2 * 0.16f) % 16);
                    // Segment holding this slot, found from the slot's distance in units plus the
                    // position; stripeDesc maps it to a side description.
                    int strIndex = (int)((l / 16f * 100f + MyPosition2) / 100);

                    // A side description has four element rows e1 to e4 with lateral offsets s1 to
                    // s4; an entry above 0 is a sprite index into zoomSprites, and a slot with no
                    // such entry is skipped.
                    if (sideDescs[stripeDesc[strIndex]].e1[sidepos] > 0 || sideDescs[stripeDesc[strIndex]].e2[sidepos] > 0 ||
                        sideDescs[stripeDesc[strIndex]].e3[sidepos] > 0 || sideDescs[stripeDesc[strIndex]].e4[sidepos] > 0)
                    {
                        int sprite = 0;
                        int spriteH = 0;
                        int spriteW = 0;
                        float sideX = 0;

                        // Slot depth, pulled back by the position's remainder within one slot so
                        // sprites glide toward the viewer between slot steps; e.g. l = 16 at
                        // position 100 gives 18 * 6.25 - 0 = 112.5.
                        float slotDepth = ((float)l + 2) * (100f / 16f) - MyPosition2 % (100f / 16f);
                        // One curve point at the slot's depth, shared by all four sprites of the
                        // slot.
                        TXYZ cp_neu = getCurve(MyPosition2, slotDepth + MyPosition2, winkel1, winkel2);

                        sprite = sideDescs[stripeDesc[strIndex]].e1[sidepos];
                        if (sprite > 0)
                        {
                            // Height falls with depth as scaleFac * multiplier / slotDepth; width
                            // follows the source aspect ratio in integer math.
                            spriteH = (int)(zoomSprites[sprite].scaleFac * multiplier / slotDepth);
                            spriteW = spriteH * zoomSprites[sprite].sourceW / zoomSprites[sprite].sourceH;
                            sideX = sideDescs[stripeDesc[strIndex]].s1[sidepos];
                            // For segments above 0, nonzero offsets are pushed outward by half of
                            // that segment's sizeDesc, right for positive and left for negative;
                            // an offset of exactly 0 stays where it is.
                            if (strIndex > 0) 
                            {
                                if (sideX > 0) { sideX += sizeDesc[strIndex] / 2; }
                                if (sideX < 0) { sideX -= sizeDesc[strIndex] / 2; }
                            }
                            // x centres the sprite on its projected point; y is raised by upFac
                            // times the height, so with upFac 1 the sprite's bottom edge lands on
                            // the projected point.
                            if (zoomSprites[sprite].mirror == false)
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - (spriteW / 2),
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX, zoomSprites[sprite].sourceY, zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                            else
                            {
                                // The mirror flag selects a source rectangle that starts at the
                                // sprite's right edge with a negative width, the form this code
                                // uses to draw sprites flipped left to right.
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - (spriteW / 2),
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX + zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceY, -zoomSprites[sprite].sourceW,
                                                zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                        }
                        // Second element row, drawn like the first but with its own offsets from
                        // s2.
                        sprite = sideDescs[stripeDesc[strIndex]].e2[sidepos];
                        if (sprite > 0)
                        {
                            spriteH = (int)(zoomSprites[sprite].scaleFac * multiplier / slotDepth);
                            spriteW = spriteH * zoomSprites[sprite].sourceW / zoomSprites[sprite].sourceH;
                            sideX = sideDescs[stripeDesc[strIndex]].s2[sidepos];
                            if (strIndex > 0)
                            {
                                if (sideX > 0) { sideX += sizeDesc[strIndex] / 2; }
                                if (sideX < 0) { sideX -= sizeDesc[strIndex] / 2; }
                            }
                            if (zoomSprites[sprite].mirror == false)
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX, zoomSprites[sprite].sourceY, zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                            else
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX + zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceY, -zoomSprites[sprite].sourceW,
                                                zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                        }
                        // Third element row, using offsets from s3.
                        sprite = sideDescs[stripeDesc[strIndex]].e3[sidepos];
                        if (sprite > 0)
                        {
                            spriteH = (int)(zoomSprites[sprite].scaleFac * multiplier / slotDepth);
                            spriteW = spriteH * zoomSprites[sprite].sourceW / zoomSprites[sprite].sourceH;
                            sideX = sideDescs[stripeDesc[strIndex]].s3[sidepos];
                            if (strIndex > 0)
                            {
                                if (sideX > 0) { sideX += sizeDesc[strIndex] / 2; }
                                if (sideX < 0) { sideX -= sizeDesc[strIndex] / 2; }
                            }
                            if (zoomSprites[sprite].mirror == false)
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX, zoomSprites[sprite].sourceY, zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                            else
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX + zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceY, -zoomSprites[sprite].sourceW,
                                                zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                        }
                        // Fourth element row, using s4; drawn last, so it lies over the other
                        // three in the same slot.
                        sprite = sideDescs[stripeDesc[strIndex]].e4[sidepos];
                        if (sprite > 0)
                        {
                            spriteH = (int)(zoomSprites[sprite].scaleFac * multiplier / slotDepth);
                            spriteW = spriteH * zoomSprites[sprite].sourceW / zoomSprites[sprite].sourceH;
                            sideX = sideDescs[stripeDesc[strIndex]].s4[sidepos];
                            if (strIndex > 0)
                            {
                                if (sideX > 0) { sideX += sizeDesc[strIndex] / 2; }
                                if (sideX < 0) { sideX -= sizeDesc[strIndex] / 2; }
                            }
                            if (zoomSprites[sprite].mirror == false)
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX, zoomSprites[sprite].sourceY, zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                            else
                            {
                                sb.Draw(schilder,
                                    new Rectangle((int)((cp_neu.x + sideX) * multiplier / slotDepth) + halfwidth - spriteW / 2,
                                        (int)((cp_neu.z + camUp) * multiplier / slotDepth) + halfheight - (int)(spriteH * zoomSprites[sprite].upFac),
                                            spriteW, spriteH), new Rectangle(zoomSprites[sprite].sourceX + zoomSprites[sprite].sourceW, zoomSprites[sprite].sourceY, -zoomSprites[sprite].sourceW,
                                                zoomSprites[sprite].sourceH), GammaColor.gammaColor);
                            }
                        }
                    }                 
                }

                // Cars are drawn two depth rows behind the current slice, after road up to row j +
                // 1 is on screen, so road slices drawn later can still cover them. With j from 2
                // to halfheight - 2, rows 0 to halfheight - 4 are visited.
                int carRow = j - 2;
                if (carRow >= 0) 
                {
                    // Bucket entries start at index 1, matching the loop that filled them.
                    for (int k = 1; k <= carsOnRow[carRow]; k++) 
                    {
                        // Curve points at the car and 10 units beyond it; their horizontal
                        // difference measures how the road bends there.
                        TXYZ cpos1 = getCurve(MyPosition2, cars[rowCars[carRow, k]].position.y + MyPosition2, winkel1, winkel2);
                        TXYZ cpos2 = getCurve(MyPosition2, cars[rowCars[carRow, k]].position.y + MyPosition2 + 10, winkel1, winkel2);

                        // position.x is the lateral place in units of half the road width cp.w, so
                        // -1 and 1 are the two edges; the result is the car's screen centre.
                        float screenX = (cpos1.x + cars[rowCars[carRow, k]].position.x * cpos1.w * 0.5f) * multiplier / cars[rowCars[carRow, k]].position.y + halfwidth;

                        bool left = false;

                        // Each car type owns three consecutive carTyps entries, base, +1 and +2,
                        // chosen by how far to the side the car is seen.
                        int lastSprite = cars[rowCars[carRow, k]].typ * 3;

                        // The screen is split into fifths of the full width halfwidth * 2: outer
                        // fifths give ±2, the next ones ±1, the middle 0, with positive on the
                        // right. E.g. halfwidth 400: screenX 700 is at least 640, so view is 2.
                        int view = 0;
                        if (screenX >= halfwidth * 2 * 4 / 5) { view = 2; }
                        if (screenX >= halfwidth * 2 * 3 / 5 && screenX < halfwidth * 2 * 4 / 5) { view = 1; }
                        if (screenX <= halfwidth * 2 / 5) { view = -2; }
                        if (screenX > halfwidth * 2 / 5 && screenX < halfwidth * 2 * 2 / 5) { view = -1; }
                        // The bend ahead is added as a truncated integer, e.g. a difference of 1.7
                        // adds 1, then the clamp keeps view within -2 to 2.
                        view += (int)(cpos1.x - cpos2.x);
                        if (view < -2) { view = -2; }
                        if (view > 2) { view = 2; }

                        // Right-side views use the same sprites as the left ones, flagged for
                        // mirroring; e.g. typ 2 with view -2 uses entry 8, and view 2 uses entry 8
                        // flipped.
                        if (view == 2)
                        {
                            lastSprite += 2;
                            left = true;
                        }
                        if (view == 1)
                        {
                            lastSprite++;
                            left = true;
                        }
                        if (view == -1)
                        {
                            lastSprite++;
                        }
                        if (view == -2)
                        {
                            lastSprite += 2;
                        }

                        // Like the roadside sprites, size divides by depth, here the car's
                        // position.y.
                        int carH = (int)(carTyps[lastSprite].scaleFac * multiplier / cars[rowCars[carRow, k]].position.y);
                        int carW = carH * carTyps[lastSprite].sourceW / carTyps[lastSprite].sourceH;

                        if (!left)
                        {
                            // addSX and addSY shift the source rectangle per car, so one carTyps
                            // entry can show different areas of the schilder texture for different
                            // cars.
                            sb.Draw(schilder,
                                new Rectangle((int)((cpos1.x + cars[rowCars[carRow, k]].position.x * cpos1.w * 0.5f) * multiplier / cars[rowCars[carRow, k]].position.y) + halfwidth - carW / 2,
                                    (int)((cpos1.z + camUp) * multiplier / cars[rowCars[carRow, k]].position.y) + halfheight - (int)(carH * carTyps[lastSprite].upFac),
                                        carW, carH), new Rectangle(carTyps[lastSprite].sourceX + cars[rowCars[carRow, k]].addSX, carTyps[lastSprite].sourceY + cars[rowCars[carRow, k]].addSY,
                                            carTyps[lastSprite].sourceW, carTyps[lastSprite].sourceH), GammaColor.gammaColor);
                        }
                        if (left)
                        {
                            // Flipped form, with the source starting at the right edge and a
                            // negative width, as for mirrored roadside sprites.
                            sb.Draw(schilder,
                                new Rectangle((int)((cpos1.x + cars[rowCars[carRow, k]].position.x * cpos1.w * 0.5f) * multiplier / cars[rowCars[carRow, k]].position.y) + halfwidth - carW / 2,
                                    (int)((cpos1.z + camUp) * multiplier / cars[rowCars[carRow, k]].position.y) + halfheight - (int)(carH * carTyps[lastSprite].upFac),
                                        carW, carH), new Rectangle(carTyps[lastSprite].sourceX + carTyps[lastSprite].sourceW + cars[rowCars[carRow, k]].addSX, carTyps[lastSprite].sourceY + cars[rowCars[carRow, k]].addSY,
                                            -carTyps[lastSprite].sourceW, carTyps[lastSprite].sourceH), GammaColor.gammaColor);
                        }

                    }
                }
            }
            // Drawn after all slices, so these cover the whole road and traffic.
            drawCar(sb, winkel1, winkel2);
            particles.drawParts(sb);
        }

        /// <summary>
        /// Draws the overlay in a fixed order, banners first and start signs last, so later items
        /// cover earlier ones.
        /// </summary>
        public void drawGUI(SpriteBatch sb)
        {
            // Group offsets; each moves a label with its digits, and speedOfsX also moves the gear
            // and tacho images.
            int timeOfsX = 23;
            int scoreOfsX = -40;

            int speedOfsX = 25;

            mirrortalk.drawOver(sb);

            // Below 7 checkpoints driven the checkpoint banner is used, otherwise the
            // congratulation banner; both follow the same motion.
            if (checkpointsdriven < 7) 
            {

                // Above 90 the banner sits right of centre by the square of the excess (100 gives
                // 100 px); from 31 to 90 it is centred; from 1 to 30 it sits left by the square of
                // 30 minus the counter (10 gives 400 px); at 0 or below nothing is drawn.
                if (checkpointcounter > 90) 
                {
                    sb.Draw(checkpoint, new Vector2((wwidth - checkpoint.Width) / 2 + (checkpointcounter - 90) * (checkpointcounter - 90), 280), GammaColor.gammaColor);
                }
                if (checkpointcounter <= 90 && checkpointcounter > 30) 
                {
                    sb.Draw(checkpoint, new Vector2((wwidth - checkpoint.Width) / 2, 280), GammaColor.gammaColor);
                }
                if (checkpointcounter <= 30 && checkpointcounter > 0) 
                {
                    sb.Draw(checkpoint, new Vector2((wwidth - checkpoint.Width) / 2 - (30 - checkpointcounter) * (30 - checkpointcounter), 280), GammaColor.gammaColor);
                }
            }
            else
            {
                if (checkpointcounter > 90)
                {
                    sb.Draw(congrats, new Vector2((wwidth - congrats.Width) / 2 + (checkpointcounter - 90) * (checkpointcounter - 90), 280), GammaColor.gammaColor);
                }
                if (checkpointcounter <= 90 && checkpointcounter > 30)
                {
                    sb.Draw(congrats, new Vector2((wwidth - congrats.Width) / 2, 280), GammaColor.gammaColor);
                }
                if (checkpointcounter <= 30 && checkpointcounter > 0)
                {
                    sb.Draw(congrats, new Vector2((wwidth - congrats.Width) / 2 - (30 - checkpointcounter) * (30 - checkpointcounter), 280), GammaColor.gammaColor);
                }
            

            }

            // Blinks on a 39-value cycle: shown when the counter % 39 is 20 to 38, hidden for 0 to
            // 19.
            if (checkpointcounter>0 && ((checkpointcounter % 39) > 19))
            {
                int tbmove = 203+100;
                sb.Draw(timebonus, new Vector2(200 + tbmove, 365), GammaColor.gammaColor);
                int tbScoreNew = bonusdisplay;
                string Stringval = bonusdisplay.ToString();
                int counter = 0;
                if (tbScoreNew > 0)
                {
                    // Digits are drawn lowest first at 350 + (length - counter) * 23, which puts
                    // the highest digit at 373 for any length, so the number is left-aligned; e.g.
                    // 125 draws 5 at 419, 2 at 396 and 1 at 373, each plus tbmove.
                    for (tbScoreNew = bonusdisplay; tbScoreNew > 0; tbScoreNew /= 10)
                    {
                        int newposx = 350 - (counter - Stringval.Length) * 23;
                        int newPosY = 360;
                        sb.Draw(scoreFont[tbScoreNew % 10], new Vector2(newposx + tbmove, newPosY), GammaColor.gammaColor);
                        counter++;
                    }
                }
                else
                {
                    // A bonus of 0 or below shows a single 0 at 373, where a number's first digit
                    // always starts.
                    int newposx = 375 - 2;
                    int newPosY = 360;
                    sb.Draw(scoreFont[0], new Vector2(newposx + tbmove, newPosY), GammaColor.gammaColor);
                }
            }

            // Shown speed is MySpeed times 130, truncated; e.g. 1.09 shows 141.
            int digiSpeedOutput = (int)(MySpeed * 130);
            string stUt = digiSpeedOutput.ToString();
            int counter2 = 0;
            if (digiSpeedOutput > 0)
            {
                for (; digiSpeedOutput > 0; digiSpeedOutput /= 10)
                {
                    // Same left-aligned layout with 30 px steps, highest digit at 986 plus
                    // speedOfsX. Each digit is drawn twice: a darker copy first, then a red copy 3
                    // px up and left on top, with channels scaled from gammaMultiply.
                    int newposx = 956 - (counter2-stUt.Length) * 30 + speedOfsX;
                    int newPosY = 610-13;
                    sb.Draw(digiFont[digiSpeedOutput % 10], new Vector2(newposx, newPosY), new Color(60, GammaColor.gammaMultiply*3/4, 10));
                    sb.Draw(digiFont[digiSpeedOutput % 10], new Vector2(newposx-3, newPosY-3), new Color(GammaColor.gammaMultiply, 0,0));
                    
                    counter2++;
                }
            }
            else
            {
                // 1001 - 15 = 986, the spot where the highest digit of any speed goes.
                int newposx = 1001-15 + speedOfsX;
                int newPosY = 610-13;
                sb.Draw(digiFont[0], new Vector2(newposx, newPosY), new Color(60, GammaColor.gammaMultiply * 3 / 4, 10) );
                sb.Draw(digiFont[0], new Vector2(newposx-3, newPosY-3), new Color(GammaColor.gammaMultiply, 0, 0));
            }

            sb.Draw(guiScore, new Vector2(150 + scoreOfsX, 60), GammaColor.gammaColor);
            int scoreOut  = realScore;
            stUt = scoreOut.ToString();
            counter2 = 0;
            if (scoreOut > 0)
            {
                for (; scoreOut > 0; scoreOut /= 10)
                {                    
                    // Left-aligned at 273 plus scoreOfsX with 23 px steps; a score of 0 or below
                    // shows one 0 there.
                    int newposx = 250 - (counter2 - stUt.Length) * 23 + scoreOfsX;
                    int newPosY = 75;
                    sb.Draw(scoreFont[scoreOut % 10], new Vector2(newposx, newPosY), GammaColor.gammaColor);
                    counter2++;
                }
            }
            else
            {
                int newposx = 273 + scoreOfsX;
                int newPosY = 75;
                sb.Draw(scoreFont[0], new Vector2(newposx, newPosY), GammaColor.gammaColor);
            }

            sb.Draw(guiTime, new Vector2(900 + timeOfsX, 60), GammaColor.gammaColor);
            int timeOut = playTime;
            stUt = timeOut.ToString();
            counter2 = 0;
            if (timeOut > 0)
            {
                for (; timeOut > 0; timeOut /= 10)
                {
                    // Left-aligned at 1030 plus timeOfsX with 40 px steps; a time of 0 or below
                    // shows one 0 there.
                    int newposx = 990 - (counter2 - stUt.Length) * 40 + timeOfsX;
                    int newPosY = 60;
                    sb.Draw(timeFont[timeOut % 10], new Vector2(newposx, newPosY), GammaColor.gammaColor);
                    counter2++;
                }
            }
            else
            {
                int newposx = 1030 + timeOfsX;
                int newPosY = 60;
                sb.Draw(timeFont[0], new Vector2(newposx, newPosY), GammaColor.gammaColor);
            }

            if (!manualAutomatic)
            {
                sb.Draw(manus, new Vector2(1123 - (manus.Width) + speedOfsX, 548), GammaColor.gammaColor);
            }
            else
            {
                sb.Draw(autos, new Vector2(1123 - (autos.Width) + speedOfsX, 548), GammaColor.gammaColor);
            }
            sb.Draw(emptyspeed, new Vector2(940 + speedOfsX, 610 - 24), GammaColor.gammaColor);
            int tachoOut = 0;
            if (gear == false) 
            {
                // Fill width is speed as a fraction of the current gear's maximum set in
                // resetgame, times 126 px; e.g. half the first-gear maximum gives 63.
                tachoOut = (int)Math.Floor(MySpeed / confMaxSpeed1 * 126);
            }
            if (gear == true)
            {
                tachoOut = (int)Math.Floor(MySpeed / confMaxSpeed2 * 126);
            }
            // A positive startBloedsinn replaces the speed reading: 60 fills 126 px, 30 fills 63.
            if (startBloedsinn > 0) { tachoOut = (int)Math.Floor(startBloedsinn / 60.0 * 126); }
            // The full gauge is cropped to tachoOut pixels and drawn where the empty one is, so it
            // covers it from the left.
            sb.Draw(fullspeed, new Vector2(940 + speedOfsX, 610 - 24), new Rectangle(0, 0, tachoOut, 128), GammaColor.gammaColor);
            
            if (gear == false) 
            {
                sb.Draw(lowc, new Vector2(1040 + speedOfsX, 610 - 51), GammaColor.gammaColor);
            }
            else
            {
                sb.Draw(highc, new Vector2(1040 + speedOfsX, 610 - 51), GammaColor.gammaColor);
            }

            

            // drawRadio moves the panel by startWait squared, so it is drawn only while startWait
            // is under 100.
            if (startWait < 100)
            {
                drawRadio(sb);
            }
            if (endCounter > 0) 
            {
                if (endCounter > 230)
                {
                    // Fades in once endCounter passes 230, the amount rising by 0.01 per step;
                    // e.g. 280 gives 0.5.
                    Highscorescreen.fadeIn(sb, (endCounter - 230) / 100f);
                }
            }

            // Title card for musicwait 1 to 240: transparent near 240, opaque from 60 to 180,
            // fading toward 0 near 1; e.g. 210 gives 128 and 30 gives 127. All four channels share
            // the value, so colour and alpha fade together.
            if (musicwait > 0 && musicwait < 241)
            {
                int transp = 255;
                if (musicwait > 180)
                {
                    transp = 255 - (musicwait - 180) * 255 / 60;
                }
                if (musicwait < 60)
                {
                    transp = (musicwait) * 255 / 60;
                }

                // lastmusic 1 to 3 select the card; any other value draws none.
                if (lastmusic == 1) { sb.Draw(musicpir, new Vector2(50 + 80, 630), new Color(transp, transp, transp, transp)); }
                if (lastmusic == 2) { sb.Draw(musicbrazil, new Vector2(50 + 80, 630), new Color(transp, transp, transp, transp)); }
                if (lastmusic == 3) { sb.Draw(musicelec, new Vector2(50 + 80, 630), new Color(transp, transp, transp, transp)); }
            }
            if (sorrycount > 0) 
            {
                sb.Draw(sorry, new Vector2((wwidth - sorry.Width) / 2, 200), GammaColor.gammaColor);
            }
            // Ready sign for startWait 126 to 222; after that the go sign shows while playTime is
            // at least 84 and MyPosition is below 7000, which resetgame's values 85 and 93 both
            // meet.
            if (startWait > 125 && startWait <= 222) 
            {
                sb.Draw(readysign, new Vector2((halfwidth - readysign.Width/2), 280), GammaColor.gammaColor);
            }
            if (startWait > 222 && playTime >= 84 && MyPosition < 7000)
            {
                sb.Draw(gosign, new Vector2((halfwidth - gosign.Width / 2), 280), GammaColor.gammaColor);
            }
        }

        /// <summary>
        /// Vertical place is radioX = 180 + startWait² / 2, so the panel is highest at startWait 0
        /// and moves down as startWait moves away from 0 either way; e.g. 20 and -20 both give 380.
        /// </summary>
        public void drawRadio(SpriteBatch sb) 
        {
            int radioX = 180 + startWait * startWait / 2;
            int xOverlay = 20;

            sb.Draw(radio, new Vector2(208, radioX), GammaColor.gammaColor);

            // While startWait is below 0 the selector is steady; from 0 on it shows for two of
            // every four values, so it blinks.
            if (startWait < 0)
            {
                sb.Draw(musicselector, new Vector2(435, radioX + 133 + musicSelY-xOverlay), GammaColor.gammaColor);
            }
            else
            {
                if (startWait % 4 < 2)
                {
                    sb.Draw(musicselector, new Vector2(435, radioX + 133 + musicSelY-xOverlay), GammaColor.gammaColor);
                }
            }

            sb.Draw(musicselect, new Vector2(448, radioX + 135 - xOverlay), GammaColor.gammaColor);


            // GetVisualizationData fills the bars only while a song plays. When nothing is
            // playing, the fresh object is left at zero, so bars are flat.
            visData = new VisualizationData();

            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.GetVisualizationData(visData);
            }
            
            for (int i = 0; i < 10; i++) 
            {

                // Samples every 25th entry of Frequencies, indexes 0 to 225, and scales it by 28
                // into a bar height in pixels.
                int freq = (int)(visData.Frequencies[i * 25] * 28);
                
                // Bars grow upward from radioX + 92: the top rises by freq and the height is 1 +
                // freq, with the source taken from the freq rows just above row 32 of visd. The
                // left group runs right from x 413, and the right group mirrors it leftward from
                // 913.
                sb.Draw(visd, new Rectangle(208 + i * 8 + 205, radioX + 92 - freq, 7, 1 + freq), 
                    new Rectangle(0, 32 - freq, 32, freq), GammaColor.gammaColor);
                sb.Draw(visd, new Rectangle(208 - i * 8 + 705, radioX + 92 - freq, 7, 1 + freq), 
                    new Rectangle(0, 32 - freq, 32, freq), GammaColor.gammaColor);
            }
        }

        /// <summary>
        /// Draws the pause panel, highlight and label only while pauseMode is set; pauseSelectY
        /// moves the highlight to the chosen entry.
        /// </summary>
        public void drawPause(SpriteBatch sb) 
        {
            if (pauseMode)
            {
                int overlay = 315;
                sb.Draw(pauseback, new Vector2(173+overlay, 200), GammaColor.gammaColor);

                sb.Draw(pauseselect, new Vector2(211+overlay, 285 + pauseSelectY), GammaColor.gammaColor);
                sb.Draw(pausefont, new Vector2(269+overlay, 240), GammaColor.gammaColor);
            }
        }

        /// <summary>
        /// Restores the race start for car choice wcar: counters, scores and timers are cleared,
        /// the chosen car's tuning is set, traffic is regenerated, then position, time and the
        /// background are reset.
        /// </summary>
        public void resetgame(int wcar)
        {
            mplayval = 0;
            rumble = 0;
            sorrycount = 0;
            playedThrough = false;
            // Writes sprite 24 into slot 15 of the e2 row of side description 11 on every reset,
            // so each race starts with that sprite in place.
            sideDescs[11].e2[15] = 24;
            realScore = 0;
            addScore = 0;
            endCounter = 0;
            checkpointsdriven = 0;
            checkpointcounter = 0;
            mirrortalk.reset(wcar);
            startSoundFade = 100;
            crowdVolume = 0;
            startBloedsinn = 0;
            lenkWait = 0;
            gasWait = 0;
            drift = 0;
            gearswitchwait = 0;
            anfahrt = 30;
            ocarcount = 0;
            secCount = 0;
            // Both maxima start at 0 because the loops below add into them; without this a second
            // reset would build on the previous values.
            confMaxSpeed1 = 0;
            confMaxSpeed2 = 0;
            // Any wcar other than 0, 1 or 2 leaves gear, the acceleration fields and carHandling
            // as they were, with both maxima at 0.
            if (wcar == 0) 
            {
                gear = false;
                confAccel1 = 0.0245f;
                confDeAccel1 = 0.978f;

                // Simulates full throttle for 860 steps of speed = (speed + accel) * decel to get
                // the speed the car approaches; the limit is accel * decel / (1 - decel), about
                // 1.09 for this first gear.
                for (int i = 0; i < 860; i++)
                {
                    confMaxSpeed1 += confAccel1; 
                    confMaxSpeed1 *= confDeAccel1;
                }

                confAccel2 = 0.00875f;
                confDeAccel2 = 0.99654f;

                // Second gear adds less per step but loses less, so it approaches a higher limit,
                // about 2.52, slowly and is still below it after 860 steps.
                for (int i = 0; i < 860; i++)
                {
                    confMaxSpeed2 += confAccel2;
                    confMaxSpeed2 *= confDeAccel2;
                }
                carHandling = 5;
            }
            if (wcar == 1) 
            {
                gear = false;
                confAccel1 = 0.025f;
                confDeAccel1 = 0.978f;

                // Cars 1 and 2 run only 700 steps, which leaves their second-gear maxima further
                // below their limits.
                for (int i = 0; i < 700; i++)
                {
                    confMaxSpeed1 += confAccel1;
                    confMaxSpeed1 *= confDeAccel1;
                }

                confAccel2 = 0.008775f;
                confDeAccel2 = 0.99654f;

                for (int i = 0; i < 700; i++)
                {
                    confMaxSpeed2 += confAccel2;
                    confMaxSpeed2 *= confDeAccel2;
                }
                carHandling = 6;
            }
            if (wcar == 2) 
            {
                gear = false;
                confAccel1 = 0.025f;
                confDeAccel1 = 0.978f;

                for (int i = 0; i < 700; i++)
                {
                    confMaxSpeed1 += confAccel1; 
                    confMaxSpeed1 *= confDeAccel1;
                }

                confAccel2 = 0.009f;
                confDeAccel2 = 0.99654f;

                for (int i = 0; i < 700; i++)
                {
                    confMaxSpeed2 += confAccel2; 
                    confMaxSpeed2 *= confDeAccel2;
                }
                carHandling = 5;
            }
            // Each reset draws the traffic from a new Random.
            random = new Random();
            for (int i = 0; i < 50; i++) 
            {
                cars[i].addSX = 0;
                cars[i].addSY = 0;
                // Next(600) % 7 gives types 0 to 6; since 600 = 85 * 7 + 5, types 0 to 4 each come
                // up 86 times in 600 and types 5 and 6 85 times.
                cars[i].typ = random.Next(600) % 7;
                // Every car starts 501 to 599 units behind (negative y), which drawStreet's
                // bucketing skips, so a car is not drawn until its y turns positive.
                cars[i].position.y = -random.Next(99) - 501;
                // Lateral place from -1 to 0.99 in steps of 0.01, in the half-road-width units
                // drawStreet uses.
                cars[i].position.x = random.Next(200) / 100f - 1;
                cars[i].position.z = 0;
                cars[i].position.w = 0;
                // dirwait starts between 100 and 198.
                cars[i].dirwait = 100 + random.Next(99);
                cars[i].crashwait = 0;
                cars[i].addspeed = 0;
                // Each type has a base speed plus 0 to 0.495; e.g. a type 3 car gets 3.0 to 3.495.
                // maxspeed keeps this starting value.
                if (cars[i].typ == 0) { cars[i].speed = random.Next(100) / 200f + 1.2f; }
                if (cars[i].typ == 1) { cars[i].speed = random.Next(100) / 200f + 1.0f; }
                if (cars[i].typ == 2) { cars[i].speed = random.Next(100) / 200f + 2.2f; }
                if (cars[i].typ == 3) { cars[i].speed = random.Next(100) / 200f + 3.0f; }
                if (cars[i].typ == 4) { cars[i].speed = random.Next(100) / 200f + 0.8f; }
                if (cars[i].typ == 5) { cars[i].speed = random.Next(100) / 200f + 1.9f; }
                if (cars[i].typ == 6) { cars[i].speed = random.Next(100) / 200f + 3.0f; }
                cars[i].maxspeed = cars[i].speed;
                cars[i].dirmode = 0;
            }

            // Start position 93 and playTime 85 are the values the go sign in drawGUI tests
            // against.
            MyPosition = 93;
            playTime = 85;
            addtime = 71;
            MySpeed = 0;
            MyXpos = 0;
            MyCarSteer = 0;
            aktLevel = 0;

            hintergrund.reset();
        }

        /// <summary>
        /// Switches gear at most once per lockout: a switch sets gearswitchwait to 30, and further
        /// calls do nothing until it is 0 again. The shift sound plays only above a tenth of the
        /// first-gear maximum, about 0.109 for car 0.
        /// </summary>
        public void switchGear() 
        {
            if (gearswitchwait == 0) 
            {
                if (gear) { gear = false; } else { gear = true; }
                gearswitchwait = 30;
                if (MySpeed > confMaxSpeed1 * 0.1f) 
                {
                    schaltSoundInstance.Play();
                }
            }
        }
    }
}
