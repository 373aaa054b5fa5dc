/*
 * Computes span, moment, mesh, weight and cover values for a deck-and-slab design. Results come
 * back through ref parameters and through shared fields of modGLB such as Mesh, Deck, Bar, CS and
 * lLoad. The span routines and RedistributeBM work from their arguments, except that calcCSLeff
 * reads the global deck type. SelectMesh picks a mesh by required area and then calls getMeshdia,
 * which sets Mesh.dia and Mesh.A and may rename Mesh.type to a two-layer name. getReinfMass and
 * chkCoverSMD read that Mesh state, so they reflect whichever mesh was set last, and the remaining
 * methods are small search and comparison helpers.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
namespace PRISAVIA
{

    /// <summary>
    /// Holds only static methods and no fields of its own; every piece of state it shares lives in
    /// modGLB.
    /// </summary>
    internal sealed class PRISAVIAHelperCodelessFuncs
    {
        /// <summary>
        /// Splits the member span into deck_prop + 1 equal bays, then derives the clear span, the
        /// effective span and the count of spans. Widths arrive in mm and spans in m, hence each
        /// division by 1000. The deck-type test reads the global modGLB.typeofdeck, not an
        /// argument.
        /// </summary>
        public static void calcCSLeff(int span_type, double Deck_bearingW, double Deck_h, double member_span, int deck_prop, double Support_Width, double prop_Width, ref double nospans, ref double clearspan, ref double Leff_C)
        {
            // Without props the whole support width is taken off once. Example: member_span 4 with
            // Support_Width 100 gives clearspan 3.9.
            if (deck_prop == 0)
                clearspan = member_span - Support_Width / 1000d;
            else
            {
                // Each bay loses half of the support width plus half of the prop width. Example:
                // member_span 6, deck_prop 1, Support_Width 100, prop_Width 100 gives 6/2 −
                // 200/2/1000 = 2.9.
                clearspan = member_span / (deck_prop + 1) - (Support_Width + prop_Width) / 2d / 1000d;
            }

            // The effective span is the smaller of the bay length and the clear span plus an
            // allowance: the bearing width for deep deck, otherwise the deck height. Continuing
            // the example with Deck_h 60: min(3, 2.96) = 2.96.
            if (modGLB.typeofdeck == modGLB.typeofdeck_index.Deep_Deck)
                Leff_C = Math.Min(member_span / (deck_prop + 1), clearspan + Deck_bearingW / 1000d);
            else
            {
                Leff_C = Math.Min(member_span / (deck_prop + 1), clearspan + Deck_h / 1000d);
            }

            // Example: span_type 2 with one prop gives 4 spans.
            nospans = (deck_prop + 1) * span_type;
        }

        /// <summary>
        /// Applies the same clear-span rule for a span with no props, but takes the deck type from
        /// the deck_type argument rather than from the global.
        /// </summary>
        public static void calcNSLeff(float beam_span, float Support_width, modGLB.typeofdeck_index deck_type, float deck_bearing, float slab_h, float deck_yp, ref float Leff_N, ref float clear_span)
        {
            // The clear span subtracts the Support_width argument (mm). Beam_span is in m.
            clear_span = beam_span - Support_width / 1000f;
            if (deck_type == modGLB.typeofdeck_index.Deep_Deck)
                Leff_N = Math.Min(beam_span, clear_span + deck_bearing / 1000f);
            else
            {
                // For other decks the allowance is slab depth less deck_yp, both in mm. Example:
                // beam_span 3, Support_width 100, slab_h 130, deck_yp 30: clear span 2.9, then 2.9
                // + 0.13 − 0.03 = 3.0, so Leff_N = 3.
                Leff_N = Math.Min(beam_span, clear_span + slab_h / 1000f - deck_yp / 1000f);
            }
        }

        /// <summary>
        /// With no props, moves part of the support hogging moment into the span and adjusts shear
        /// and reactions to match; pd is the percentage moved, capped at pdlim. With props every
        /// output equals its input and pd stays 0.
        /// </summary>
        public static void RedistributeBM(int deck_prop, float pdlim, float L, float sagMres, float sagMom, float hogMom, float oaShearSup, float LHSreaction, float ShearSup, ref float MW, ref float VW, ref float pd, ref float LHSreactionW, ref float ShearSupW)
        {
            // pd is reset first so a call with props never returns a value left over from an
            // earlier call.
            pd = 0f;
            if (deck_prop == 0)
            {
                // The percentage is 2 × (sagMres − sagMom) as a share of hogMom. Example: sagMres
                // 12, sagMom 10, hogMom 20 gives 20%, kept if pdlim is 30. When sagMres does not
                // exceed sagMom, pd is 0 and all outputs equal their inputs.
                if (sagMres > sagMom)
                    pd = Math.Min(2f * (sagMres - sagMom) / hogMom * 100f, pdlim);
                else
                {
                    pd = 0f;
                }

                // Bendings
                MW = (1f - pd / 100f) * hogMom;
                // The support shear drops by twice the moment change divided by L. The left
                // reaction rises, and ShearSupW drops, by once that amount. With pd 20, hogMom 20
                // and L 4: MW 16, VW down 2, LHSreactionW up 1, ShearSupW down 1.
                VW = oaShearSup - pd / 100f * hogMom / L * 2f;
                LHSreactionW = LHSreaction + pd / 100f * hogMom / L;
                ShearSupW = ShearSup - pd / 100f * hogMom / L;
            }
            else
            {
                // With props no redistribution is applied, so the raw values pass straight
                // through.
                MW = hogMom;
                VW = oaShearSup;
                ShearSupW = ShearSup;
                LHSreactionW = LHSreaction;
            }
        }

        /// <summary>
        /// Picks the smallest of six fixed mesh areas that still meets MinMesh, writes its name and
        /// area into modGLB.Mesh, and returns the final name.
        /// </summary>
        public static string SelectMesh(float MinMesh)
        {
            // Index 0 is never used; entries run from the largest area at 1 to the smallest at 6,
            // and the two 2x entries are double the A393 and A252 areas.
            var M_Areas = new float[7];

            M_Areas[1] = 786;
            M_Areas[2] = 504;
            M_Areas[3] = 393;
            M_Areas[4] = 252;
            M_Areas[5] = 193;
            M_Areas[6] = 142;
            // This message stays as Mesh.type when MinMesh exceeds 786. Mesh.A then keeps whatever
            // value it had, and getMeshdia matches nothing.
            modGLB.Mesh.type = "Not possible to provide adequate mesh reinforcement";
            // The tests run from largest to smallest, and each passing test overwrites the one
            // before. Example: MinMesh 300 passes 786, 504 and 393 but not 252, ending at A393
            // with A 393. A tie such as exactly 252 selects A252.
            if (MinMesh <= M_Areas[1])
            {
                modGLB.Mesh.type = "2xA393";
                modGLB.Mesh.A = M_Areas[1];
            }

            if (MinMesh <= M_Areas[2])
            {
                modGLB.Mesh.type = "2xA252";
                modGLB.Mesh.A = M_Areas[2];
            }

            if (MinMesh <= M_Areas[3])
            {
                modGLB.Mesh.type = "A393";
                modGLB.Mesh.A = M_Areas[3];
            }

            if (MinMesh <= M_Areas[4])
            {
                modGLB.Mesh.type = "A252";
                modGLB.Mesh.A = M_Areas[4];
            }

            if (MinMesh <= M_Areas[5])
            {
                modGLB.Mesh.type = "A193";
                modGLB.Mesh.A = M_Areas[5];
            }

            if (MinMesh <= M_Areas[6])
            {
                modGLB.Mesh.type = "A142";
                modGLB.Mesh.A = M_Areas[6];
            }

            // getMeshdia doubles single-layer types when Mesh.layer is not 1. For example, A393
            // becomes 2xA393 with A = 786. The value returned is the name after that rename.
            getMeshdia();
            return modGLB.Mesh.type;
        }


        /// <summary>
        /// Sets Mesh.dia from the name in Mesh.type, then sets Mesh.A. For a single-layer name with
        /// Mesh.layer other than 1, it doubles the area and prefixes "2x" to the name. Names not
        /// listed leave dia, A and type unchanged.
        /// </summary>
        public static void getMeshdia()
        {
            // With TextCompare false the comparison is binary and case-sensitive, so a lower-case
            // name matches nothing.
            if (Operators.CompareString(modGLB.Mesh.type, "A98", TextCompare: false) == 0)
                modGLB.Mesh.dia = 5f;
            if (Operators.CompareString(modGLB.Mesh.type, "A142", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6f;
            if (Operators.CompareString(modGLB.Mesh.type, "A193", TextCompare: false) == 0)
                modGLB.Mesh.dia = 7f;
            if (Operators.CompareString(modGLB.Mesh.type, "A252", TextCompare: false) == 0)
                modGLB.Mesh.dia = 8f;
            if (Operators.CompareString(modGLB.Mesh.type, "A393", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            if (Operators.CompareString(modGLB.Mesh.type, "2xA142", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6f;
            if (Operators.CompareString(modGLB.Mesh.type, "2xA193", TextCompare: false) == 0)
                modGLB.Mesh.dia = 7f;
            if (Operators.CompareString(modGLB.Mesh.type, "2xA252", TextCompare: false) == 0)
                modGLB.Mesh.dia = 8f;
            if (Operators.CompareString(modGLB.Mesh.type, "2xA393", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            if (Operators.CompareString(modGLB.Mesh.type, "668", TextCompare: false) == 0)
                modGLB.Mesh.dia = 4f;
            if (Operators.CompareString(modGLB.Mesh.type, "665", TextCompare: false) == 0)
                modGLB.Mesh.dia = 5.3f;
            if (Operators.CompareString(modGLB.Mesh.type, "664", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6f;
            if (Operators.CompareString(modGLB.Mesh.type, "663", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6.3f;
            if (Operators.CompareString(modGLB.Mesh.type, "662", TextCompare: false) == 0)
                modGLB.Mesh.dia = 7.1f;
            if (Operators.CompareString(modGLB.Mesh.type, "661", TextCompare: false) == 0)
                modGLB.Mesh.dia = 7.5f;
            if (Operators.CompareString(modGLB.Mesh.type, "SE62", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6.1f;
            if (Operators.CompareString(modGLB.Mesh.type, "SL72", TextCompare: false) == 0)
                modGLB.Mesh.dia = 6.75f;
            if (Operators.CompareString(modGLB.Mesh.type, "SE72", TextCompare: false) == 0)
                modGLB.Mesh.dia = 7f;
            if (Operators.CompareString(modGLB.Mesh.type, "SE93", TextCompare: false) == 0)
                modGLB.Mesh.dia = 9f;
            if (Operators.CompareString(modGLB.Mesh.type, "SE82", TextCompare: false) == 0)
                modGLB.Mesh.dia = 8f;
            if (Operators.CompareString(modGLB.Mesh.type, "SL92", TextCompare: false) == 0)
                modGLB.Mesh.dia = 8.55f;
            if (Operators.CompareString(modGLB.Mesh.type, "SL102", TextCompare: false) == 0)
                modGLB.Mesh.dia = 9.5f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD10@300", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD10@250", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD12@300", TextCompare: false) == 0)
                modGLB.Mesh.dia = 12f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD10@200", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD12@250", TextCompare: false) == 0)
                modGLB.Mesh.dia = 12f;
            if (Operators.CompareString(modGLB.Mesh.type, "HD10@150", TextCompare: false) == 0)
                modGLB.Mesh.dia = 10f;
            // The diameter lookup runs before this rename, so a renamed type keeps its
            // single-layer diameter. Each new 2x name is either one of the four fixed A-series
            // cases or has no entry anywhere, so calling again on the renamed type changes
            // nothing.
            switch (modGLB.Mesh.type)
            {
                case "HD10@150":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 524f;
                    else
                    {
                        modGLB.Mesh.A = 1048f;
                        modGLB.Mesh.type = "2xHD10@150";
                    }

                    break;
                case "HD12@250":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 452f;
                    else
                    {
                        modGLB.Mesh.A = 904f;
                        modGLB.Mesh.type = "2xHD12@250";
                    }

                    break;
                case "HD10@200":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 393f;
                    else
                    {
                        modGLB.Mesh.A = 786f;
                        modGLB.Mesh.type = "2xHD10@200";
                    }

                    break;
                case "HD12@300":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 377f;
                    else
                    {
                        modGLB.Mesh.A = 754f;
                        modGLB.Mesh.type = "2xHD12@300";
                    }

                    break;
                case "HD10@250":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 314f;
                    else
                    {
                        modGLB.Mesh.A = 628f;
                        modGLB.Mesh.type = "2xHD10@250";
                    }

                    break;
                case "HD10@300":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 262f;
                    else
                    {
                        modGLB.Mesh.A = 524f;
                        modGLB.Mesh.type = "2xHD10@300";
                    }

                    break;
                // These names already carry both layers, so their area is fixed regardless of
                // Mesh.layer. SelectMesh can hand 2xA393 and 2xA252 here directly.
                case "2xA393":
                    modGLB.Mesh.A = 786f;
                    break;
                case "2xA252":
                    modGLB.Mesh.A = 504f;
                    break;
                case "2xA193":
                    modGLB.Mesh.A = 386f;
                    break;
                case "2xA142":
                    modGLB.Mesh.A = 284f;
                    break;
                case "SL102":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 354f;
                    else
                    {
                        modGLB.Mesh.A = 708f;
                        modGLB.Mesh.type = "2xSL102";
                    }

                    break;
                case "SL92":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 290f;
                    else
                    {
                        modGLB.Mesh.A = 580f;
                        modGLB.Mesh.type = "2xSL92";
                    }

                    break;
                case "SE82":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 251f;
                    else
                    {
                        modGLB.Mesh.A = 502f;
                        modGLB.Mesh.type = "2xSE82";
                    }

                    break;
                case "SE93":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 212f;
                    else
                    {
                        modGLB.Mesh.A = 424f;
                        modGLB.Mesh.type = "2xSE93";
                    }

                    break;
                case "SE72":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 192f;
                    else
                    {
                        modGLB.Mesh.A = 384f;
                        modGLB.Mesh.type = "2xSE72";
                    }

                    break;
                case "SL72":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 179f;
                    else
                    {
                        modGLB.Mesh.A = 358f;
                        modGLB.Mesh.type = "2xSL72";
                    }

                    break;
                case "SE62":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 146f;
                    else
                    {
                        modGLB.Mesh.A = 292f;
                        modGLB.Mesh.type = "2xSE62";
                    }

                    break;
                case "A393":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 393f;
                    else
                    {
                        modGLB.Mesh.A = 786f;
                        modGLB.Mesh.type = "2xA393";
                    }

                    break;
                case "A252":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 252f;
                    else
                    {
                        modGLB.Mesh.A = 504f;
                        modGLB.Mesh.type = "2xA252";
                    }

                    break;
                case "A193":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 193f;
                    else
                    {
                        modGLB.Mesh.A = 386f;
                        modGLB.Mesh.type = "2xA193";
                    }

                    break;
                case "A142":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 142f;
                    else
                    {
                        modGLB.Mesh.A = 284f;
                        modGLB.Mesh.type = "2xA142";
                    }

                    break;
                case "A98":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 98f;
                    else
                    {
                        modGLB.Mesh.A = 196f;
                        modGLB.Mesh.type = "2xA98";
                    }

                    break;
                case "661":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 294.7f;
                    else
                    {
                        modGLB.Mesh.A = 589.4f;
                        modGLB.Mesh.type = "2x661";
                    }

                    break;
                case "662":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 264.1f;
                    else
                    {
                        modGLB.Mesh.A = 528.2f;
                        modGLB.Mesh.type = "2x662";
                    }

                    break;
                case "663":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 207.9f;
                    else
                    {
                        modGLB.Mesh.A = 415.8f;
                        modGLB.Mesh.type = "2x663";
                    }

                    break;
                case "664":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 185.6f;
                    else
                    {
                        modGLB.Mesh.A = 371.2f;
                        modGLB.Mesh.type = "2x664";
                    }

                    break;
                case "665":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 147.2f;
                    else
                    {
                        modGLB.Mesh.A = 294.4f;
                        modGLB.Mesh.type = "2x665";
                    }

                    break;
                case "668":
                    if (modGLB.Mesh.layer == 1)
                        modGLB.Mesh.A = 83.8f;
                    else
                    {
                        modGLB.Mesh.A = 167.6f;
                        modGLB.Mesh.type = "2x668";
                    }

                    break;
            }
        }
        /// <summary>
        /// Returns the bar-plus-mesh weight per unit area and stores it in Bar.wt, Mesh.wt and
        /// lLoad.reinft. Bar.dia, Deck.st and Mesh.A must be set first, Mesh.A normally through
        /// SelectMesh or getMeshdia.
        /// </summary>
        public static void getReinfMass(ref double Load_reinft)
        {
            float W_bar, W_mesh;
            float n;

            // The bar area in mm² is converted to m², scaled by 7850, then multiplied by n = 1000
            // / Deck.st bars. Example: dia 10, st 300: 78.54 mm² → 0.617 → × 3.33 → 2.06, ×
            // 9.81/1000 → 0.0202, × 1.15 → 0.0232.
            W_bar = (float)(3.1415926 * Math.Pow((double)(modGLB.Bar.dia / 2f), 2d));
            W_bar = W_bar / 1000000f;
            W_bar = W_bar * 7850f;
            // A Deck.st of zero makes n infinite, because float division does not throw, and the
            // bar weight becomes infinite with it.
            n = 1000f / modGLB.Deck.st;
            W_bar = W_bar * n;
            W_bar = (float)(W_bar * 9.81 / 1000d);
            W_bar = (float)(1.15 * W_bar);
            modGLB.Bar.wt = W_bar;

            // Mesh.A goes through the same conversion, then is doubled and scaled by 1.15.
            // Example: A 193 gives 193e-6 × 7850 × 9.81/1000 ≈ 0.0149, then × 2 × 1.15 ≈ 0.0342;
            // with the bar example the total is about 0.0574.
            W_mesh = modGLB.Mesh.A / 1000000f;
            W_mesh = W_mesh * 7850f;
            W_mesh = (float)(W_mesh * 9.81 / 1000d);
            W_mesh = (float)(W_mesh * 2f * 1.15);
            modGLB.Mesh.wt = W_mesh;
            Load_reinft = modGLB.Bar.wt + (double)modGLB.Mesh.wt;
            modGLB.lLoad.reinft = (float)Load_reinft;
        }

        /// <summary>
        /// Derives deck geometry per 1000 mm width from modGLB.Deck and modGLB.Slab and returns it
        /// through the ref parameters; it reads shared state but writes none.
        /// </summary>
        public static void calcGeomData(ref float Ap, ref float Aw, ref float Dw, ref float ds, ref float xw)
        {
            float hp;
            float xp;

            // xw is half of what remains of the pitch st after wtr and wcr are removed, kept
            // non-negative by Abs. Dw is the sloped length from xw and the deck height. Example:
            // st 300, wtr 120, wcr 60, h 80 gives xw 60 and Dw 100.
            xw = Math.Abs((modGLB.Deck.st - modGLB.Deck.wtr - modGLB.Deck.wcr) / 2f);
            Dw = (float)Math.Sqrt(Math.Pow(xw, 2d) + Math.Pow(modGLB.Deck.h, 2d));
            // Two sloped lengths per pitch, scaled to 1000 mm width: with t 1 the example gives 2
            // × 100 × 1 × 1000 / 300 ≈ 666.7.
            Aw = 2f * Dw * modGLB.Deck.t * 1000f / modGLB.Deck.st;

            xp = modGLB.Deck.wcr * modGLB.Deck.t * 1000f / modGLB.Deck.st;
            hp = modGLB.Deck.wtr * modGLB.Deck.t * 1000f / modGLB.Deck.st;
            Ap = modGLB.Deck.Ap;
            // Example: Slab.h 130 and Deck.yp 30 give ds 100.
            ds = modGLB.Slab.h - modGLB.Deck.yp;
        }

        /// <summary>
        /// Checks Mesh.cover against a minimum tied to the mesh type and records that minimum in
        /// limitCover and the name in CalculatedMesh. msgDisplay then mirrors Fail.
        /// </summary>
        public static void chkCoverSMD(ref bool Fail)
        {
            Fail = false;
            // A null type becomes "" and so reaches no case. Any type outside the eight listed,
            // including HD, SE, SL and numeric meshes, leaves Fail false and keeps the previous
            // limitCover and CalculatedMesh.
            switch (modGLB.Mesh.type ?? "")
            {
                case "A142":
                    {
                        // The test is strict, so a cover equal to the limit passes: cover 15 with
                        // A142 gives Fail false.
                        if (modGLB.Mesh.cover < 15d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 15f;
                        modGLB.Mesh.CalculatedMesh = "A142";
                        break;
                    }
                case "A193":
                    {
                        if (modGLB.Mesh.cover < 15d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 15f;
                        modGLB.Mesh.CalculatedMesh = "A193";
                        break;
                    }
                case "A252":
                    {
                        if (modGLB.Mesh.cover < 16d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 16f;
                        modGLB.Mesh.CalculatedMesh = "A252";
                        break;
                    }
                case "A393":
                    {
                        if (modGLB.Mesh.cover < 20d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 20f;
                        modGLB.Mesh.CalculatedMesh = "A393";
                        break;
                    }
                // getMeshdia produces these two-layer names when Mesh.layer is not 1. Their
                // limits, 18 to 30, are higher than the single-layer ones.
                case "2xA142":
                    {
                        if (modGLB.Mesh.cover < 18d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 18f;
                        modGLB.Mesh.CalculatedMesh = "2xA142";
                        break;
                    }
                case "2xA193":
                    {
                        if (modGLB.Mesh.cover < 21d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 21f;
                        modGLB.Mesh.CalculatedMesh = "2xA193";
                        break;
                    }
                case "2xA252":
                    {
                        if (modGLB.Mesh.cover < 24d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 24f;
                        modGLB.Mesh.CalculatedMesh = "2xA252";
                        break;
                    }
                case "2xA393":
                    {
                        if (modGLB.Mesh.cover < 30d)
                            Fail = true;
                        else
                        {
                            Fail = false;
                        }

                        modGLB.Mesh.limitCover = 30f;
                        modGLB.Mesh.CalculatedMesh = "2xA393";
                        break;
                    }
            }

            if (Fail)
                modGLB.Mesh.msgDisplay = true;
            else
            {
                modGLB.Mesh.msgDisplay = false;
            }
        }

        /// <summary>
        /// Copies the four deck resistances into CS only when conStage is 1; for any other stage CS
        /// is left untouched.
        /// </summary>
        public static void calcResistances()
        {
            // CALCULATIONS OF VALUES
            if (!(modGLB.conStage == 1))
                return;
            modGLB.CS.MrP = modGLB.Deck.MrP;
            modGLB.CS.MrN = modGLB.Deck.MrN;
            modGLB.CS.Vr = modGLB.Deck.Vr;
            modGLB.CS.Pw = modGLB.Deck.Pw;
        }

        /// <summary>
        /// Scans yy from index 1 to its upper bound, so element 0 is never read, and Pos must be at
        /// least as long as yy. The strict &gt; keeps the first position of a tied maximum.
        /// Example: yy {_, 3, 7, 7} with Pos {_, 0, 1, 2} gives 7 at position 1.
        /// </summary>
        public static void FindMax(float[] yy, float[] Pos, ref float Valmax, ref float Pos_max)
        {
            //'  to find max and its corresponding value in the array
            //'  yy = ARRAY OF VALUES
            //'   Pos =  ARRAY OF POSITION WHERE PARTICULAR VALUE OCCURS
            Valmax = float.NegativeInfinity;
            // UBound gives Length − 1. For an array of one element or none the loop does not run,
            // Valmax stays negative infinity and Pos_max keeps its incoming value. NaN elements
            // never compare greater, so they are skipped.
            float upperBound = (float)Information.UBound(yy, 1);
            float i = 1f; 
            for (i = 1f; i <= upperBound; i = (float)(i + 1.0))
            {
                if (yy[(int)Math.Round((double)i)] > Valmax)
                {
                    Valmax = yy[(int)Math.Round((double)i)];
                    Pos_max = Pos[(int)Math.Round((double)i)];
                }
            }
        }

        /// <summary>
        /// Mirrors FindMax with the same scan from index 1. The strict &lt; keeps the first tied
        /// minimum, and Valmin stays positive infinity when nothing past index 0 exists.
        /// </summary>
        public static void FindMin(float[] Mat1, float[] Posi, ref float Valmin, ref float Position_min)
        {
            Valmin = float.PositiveInfinity;
            float upperBound = (float)Information.UBound(Mat1, 1);
            float i = 1f;
            for (i = 1f; i <= upperBound; i = (float)(i + 1.0))
            {
                if (Mat1[(int)Math.Round((double)i)] < Valmin)
                {
                    Valmin = Mat1[(int)Math.Round((double)i)];
                    Position_min = Posi[(int)Math.Round((double)i)];
                }
            }
        }

        /// <summary>
        /// The ref parameters are only read. Whenever A &gt; b is false, including ties and any NaN
        /// operand, b is returned.
        /// </summary>
        public static float MAX(ref float A, ref float b)
        {
            if (A > b)
                return A;
            return b;
        }

        /// <summary>
        /// The ref parameters are only read. Whenever A &lt; b is false, including ties and any NaN
        /// operand, b is returned.
        /// </summary>
        public static float MIN(ref float A, ref float b)
        {
            if (A < b)
                return A;
            return b;
        }
    }
}
