/*
 * A carryable mask item with a single body chunk. It tumbles when moving fast and settles on the
 * floor in one of three resting poses. When a standing player holds it close, it eases onto that
 * player's face. Update advances the simulated state each tick and keeps last-tick copies;
 * DrawSprites blends those copies with timeStacker, picks one of nine frames from the anchor angle
 * and darkens three layered sprites with the palette black. AbstractBoomMask keeps the colour seed
 * and sprite override, builds the realized mask and writes the save string.
 */
using System;
using System.Linq;
using MoreSlugcats;
using RWCustom;
using UnityEngine;
using System.Globalization;

namespace bombardier
{
    internal sealed class BoomMask : PlayerCarryableItem, IDrawable
    {
        /// <summary>
        /// Fixed at three layered sprites; InitiateSprites, the DrawSprites loops and
        /// AddToContainer all index exactly three sprites starting at firstSprite.
        /// </summary>
        public int BaseTotalSprites
        {
            get
            {
                return 3;
            }
        }

        public int TotalSprites
        {
            get
            {
                return BaseTotalSprites;
            }
        }

        public BoomMask.AbstractBoomMask AbstractMask { get; }

        /// <summary>
        /// Builds one chunk of radius 5 and mass 0.14 with no connections. Colours come from the
        /// abstract object's seed, so a given seed always gives the same colours.
        /// </summary>
        public BoomMask(BoomMask.AbstractBoomMask abstr, World world) : base(abstr)
        {
            AbstractMask = abstr;
            base.bodyChunks = new BodyChunk[1];
            base.bodyChunks[0] = new BodyChunk(this, 0, new Vector2(0f, 0f), 5f, 0.14f);
            this.bodyChunkConnections = new PhysicalObject.BodyChunkConnection[0];
            base.airFriction = 0.999f;
            base.gravity = 0.9f;
            this.bounce = 0.4f;
            this.surfaceFriction = 0.3f;
            this.collisionLayer = 2;
            base.waterFriction = 0.98f;
            base.buoyancy = 0.6f;
            this.GenerateColor(AbstractMask.colorSeed);
        }

        public override void PlaceInRoom(Room placeRoom)
        {
            base.PlaceInRoom(placeRoom);
            base.firstChunk.HardSetPosition(placeRoom.MiddleOfTile(this.abstractPhysicalObject.pos));
            // Range(0, 3) returns 0, 1 or 2, so onGroundPos is -1, 0 or 1; Update uses it to
            // choose the resting tilt.
            onGroundPos = UnityEngine.Random.Range(0, 3) - 1;
        }

        public void GenerateColor(int colorSeed)
        {
            // The global Unity random state is saved and restored around the seeded draws, so the
            // same seed always gives the same colours and other random users see an unchanged
            // sequence.
            UnityEngine.Random.State state = UnityEngine.Random.state;
            UnityEngine.Random.InitState(colorSeed);
            // Hue is fixed at 0.1 because both Lerp ends are 0.1. Lerp clamps its t, so saturation
            // stays between 0.7 and 0.75; with value 0.5 each time, t is 0.6 - 0.25 = 0.35, giving
            // 0.7325. Lightness multiplies two random values, which biases it toward 0.3.
            this.ColorB = new HSLColor(Mathf.Lerp(0.1f, 0.1f, UnityEngine.Random.value), Mathf.Lerp(0.75f, 0.7f, 0.6f - UnityEngine.Random.value * UnityEngine.Random.value), Mathf.Lerp(0.3f, 0.5f, UnityEngine.Random.value * UnityEngine.Random.value));
            // ColorA stays within 0.03 of ColorB's hue and is the colour DrawSprites starts from.
            this.ColorA = new HSLColor(this.ColorB.hue + Mathf.Lerp(-0.03f, 0.03f, UnityEngine.Random.value), Mathf.Lerp(0.9f, 0.95f, UnityEngine.Random.value), Mathf.Lerp(0.5f, 0.55f, UnityEngine.Random.value));
            UnityEngine.Random.state = state;
        }

        public override void Update(bool eu)
        {
            base.Update(eu);
            // Previous values are copied before anything changes so DrawSprites can interpolate
            // between the last tick and this one.
            this.lastRotationA = this.rotationA;
            this.lastRotationB = this.rotationB;
            this.lastDonned = this.donned;
            this.lastViewFromSide = this.viewFromSide;
            // Targets default to zero, so donned and viewFromSide ease back to zero whenever the
            // wearing conditions below fail.
            float donnedTarget = 0f;
            float viewFromSideTarget = 0f;
            // rotVel.x spins rotationA and rotVel.y spins rotationB, in degrees per tick.
            this.rotationA = Custom.DegToVec(Custom.VecToDeg(this.rotationA) + this.rotVel.x);
            this.rotationB = Custom.DegToVec(Custom.VecToDeg(this.rotationB) + this.rotVel.y);
            this.rotVel = Vector2.ClampMagnitude(this.rotVel, 50f);
            // After the cap at 50, spin is damped by a factor mapped from magnitude 5..50 onto
            // 1..0.8; at magnitude 27.5 the factor is 0.9, and below 5 there is no damping.
            this.rotVel *= Custom.LerpMap(this.rotVel.magnitude, 5f, 50f, 1f, 0.8f);
            // Decays by 0.00625 per tick, so a value of 1 reaches 0 after 160 ticks, and it never
            // goes below 0.
            this.fallOffVultureMode = Mathf.Max(0f, this.fallOffVultureMode - 0.00625f);
            // Collisions are off while held so the mask follows its grabber freely.
            base.CollideWithTerrain = (this.grabbedBy.Count == 0);
            base.CollideWithObjects = (this.grabbedBy.Count == 0);
            if (this.grabbedBy.Count > 0)
            {
                // A held mask faces perpendicular to the line to its grabber; for a player, that
                // direction is flipped to match which side of the body line the mask is on.
                Vector2 normalized = Custom.PerpendicularVector(base.firstChunk.pos, this.grabbedBy[0].grabber.mainBodyChunk.pos);
                if (this.grabbedBy[0].grabber is Player)
                {
                    normalized *= Mathf.Sign(Custom.DistanceToLine(base.firstChunk.pos, this.grabbedBy[0].grabber.bodyChunks[0].pos, this.grabbedBy[0].grabber.bodyChunks[1].pos));
                    // Wearing requires graphics, standing, no beam climbing except standing on a
                    // beam, and no swimming. The final test passes if this mask is in grasp 1, if
                    // grasp 1 is empty, or if grasp 1 holds something other than a BoomMask, so
                    // with two masks only the one in the second hand is worn.
                    if (this.grabbedBy[0].grabber.graphicsModule != null && (this.grabbedBy[0].grabber as Player).standing && ((this.grabbedBy[0].grabber as Player).bodyMode != Player.BodyModeIndex.ClimbingOnBeam || (this.grabbedBy[0].grabber as Player).animation == Player.AnimationIndex.StandOnBeam) && (this.grabbedBy[0].grabber as Player).bodyMode != Player.BodyModeIndex.Swimming && (!(this.grabbedBy[0].graspUsed != 1 && this.grabbedBy[0].grabber.grasps[1] != null) || this.grabbedBy[0].grabber.grasps[1].grabbed.abstractPhysicalObject.type != CreatureTemplateType.BoomMask))
                    {
                        // Target is 1 when the hand is within 10 units of the main chunk and 0
                        // beyond 15; at 12.5 it is 0.5.
                        donnedTarget = Mathf.InverseLerp(15f, 10f, Vector2.Distance(((this.grabbedBy[0].grabber.graphicsModule as PlayerGraphics).hands[this.grabbedBy[0].graspUsed].pos), this.grabbedBy[0].grabber.mainBodyChunk.pos));
                        // Side view is used only with horizontal input while the lower chunk
                        // actually moved more than 2 units this tick; the target is then the input
                        // direction, -1 or 1.
                        if ((this.grabbedBy[0].grabber as Player).input[0].x != 0 && Mathf.Abs(this.grabbedBy[0].grabber.bodyChunks[1].lastPos.x - this.grabbedBy[0].grabber.bodyChunks[1].pos.x) > 2f)
                        {
                            viewFromSideTarget = (this.grabbedBy[0].grabber as Player).input[0].x;
                        }
                    }
                }
                // Turns halfway toward the facing direction each tick, while the anchor is held
                // pointing up.
                this.rotationA = Vector3.Slerp(this.rotationA, normalized, 0.5f);
                this.rotationB = new Vector2(0f, 1f);
            }
            else if (base.firstChunk.ContactPoint.y < 0)
            {
                // On the floor, both vectors move a random fraction toward the rest pose and spin
                // is randomly cut. Pose 0 lies flat; -1 and 1 are mirrored tilts of 15° and 120°.
                Vector2 restRotationA;
                Vector2 restRotationB;
                if (this.onGroundPos == 0)
                {
                    restRotationA = new Vector2(0f, 1f);
                    restRotationB = new Vector2(0f, -1f);
                }
                else
                {
                    restRotationA = Custom.DegToVec(15f * this.onGroundPos);
                    restRotationB = Custom.DegToVec(120f * this.onGroundPos);
                }
                this.rotationA = Vector2.Lerp(this.rotationA, restRotationA, UnityEngine.Random.value);
                this.rotationB = Vector2.Lerp(this.rotationB, restRotationB, UnityEngine.Random.value);
                this.rotVel *= UnityEngine.Random.value;
            }
            else if (Vector2.Distance(base.firstChunk.lastPos, base.firstChunk.pos) > 5f && this.rotVel.magnitude < 7f)
            {
                // A loose mask moving more than 5 units per tick with little spin gets a random
                // spin of 7..25 plus twice its speed, and a new resting pose is picked for when it
                // lands.
                this.rotVel += Custom.RNV() * (Mathf.Lerp(7f, 25f, UnityEngine.Random.value) + base.firstChunk.vel.magnitude * 2f);
                this.onGroundPos = UnityEngine.Random.Range(0, 3) - 1;
            }
            // LerpAndTick closes 11% of the gap plus a fixed step of 1/30, so the value reaches
            // its target exactly rather than only approaching it.
            this.donned = Custom.LerpAndTick(this.donned, donnedTarget, 0.11f, 0.033333335f);
            this.viewFromSide = Custom.LerpAndTick(this.viewFromSide, viewFromSideTarget, 0.11f, 0.033333335f);
        }

        public override void PickedUp(Creature upPicker)
        {
            this.room.PlaySound(SoundID.Vulture_Mask_Pick_Up, base.firstChunk);
        }

        public override void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact)
        {
            base.TerrainImpact(chunk, direction, speed, firstContact);
            if (this.grabbedBy.Count == 0 && speed > 4f && firstContact)
            {
                // Sounds only for a loose mask on first contact above speed 4; volume maps speed
                // 4..9 onto 0.2..1, so speed 6.5 gives 0.6.
                this.room.PlaySound(SoundID.Vulture_Mask_Terrain_Impact, base.firstChunk, false, Custom.LerpMap(speed, 4f, 9f, 0.2f, 1f), 1f);
            }
        }

        public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            // The array holds only TotalSprites entries while the indices add firstSprite, so
            // firstSprite must stay 0. The "pixel" elements are placeholders that DrawSprites
            // replaces every frame.
            sLeaser.sprites = new FSprite[this.TotalSprites];
            sLeaser.sprites[this.firstSprite] = new FSprite("pixel", true);
            sLeaser.sprites[this.firstSprite + 1] = new FSprite("pixel", true);
            sLeaser.sprites[this.firstSprite + 2] = new FSprite("pixel", true);
            this.AddToContainer(sLeaser, rCam, null);
        }

        public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            Vector2 vector = Vector2.Lerp(base.firstChunk.lastPos, base.firstChunk.pos, timeStacker);
            float num = Mathf.Lerp(this.lastDonned, this.donned, timeStacker);
            Vector2 vector2 = Vector3.Slerp(this.lastRotationA, this.rotationA, timeStacker);
            Vector2 vector3 = Vector3.Slerp(this.lastRotationB, this.rotationB, timeStacker);
            // Only a mask that is partly donned and held by a player with PlayerGraphics is pulled
            // toward the face; otherwise it draws at its interpolated chunk position.
            if (num > 0f && this.grabbedBy.Count > 0 && this.grabbedBy[0].grabber is Player)
            {
                PlayerGraphics player = this.grabbedBy[0].grabber.graphicsModule as PlayerGraphics;
                if (player != null)
                {
                    float viewFromSide = Mathf.Lerp(this.lastViewFromSide, this.viewFromSide, timeStacker);
                    // Body axis: the direction from the second player draw position to the first,
                    // each interpolated by timeStacker.
                    Vector2 vector4 = Custom.DirVec(Vector2.Lerp(player.drawPositions[1, 1], player.drawPositions[1, 0], timeStacker), Vector2.Lerp(player.drawPositions[0, 1], player.drawPositions[0, 0], timeStacker));
                    // Face point: 3 units along the axis from the first draw position, averaged
                    // with the head position plus the same offset, then nudged 1.5 units along the
                    // look direction.
                    Vector2 vector5 = Vector2.Lerp(player.drawPositions[0, 1], player.drawPositions[0, 0], timeStacker) + (vector4 * 3f);
                    vector5 = Vector2.Lerp(vector5, Vector2.Lerp(player.head.lastPos, player.head.pos, timeStacker) + vector4 * 3f, 0.5f);
                    vector5 += Vector2.Lerp(player.lastLookDir, player.lookDirection, timeStacker) * 1.5f;
                    vector2 = Vector3.Slerp(vector2, vector4, num);
                    // While eatCounter is under 35 the anchor turns down and the mask lifts up to
                    // 7 units along the axis; at eatCounter 25, InverseLerp gives 0.5, so the lift
                    // is 3.5 units.
                    if ((player.owner as Player).eatCounter < 35)
                    {
                        vector3 = Vector3.Slerp(vector3, new Vector2(0f, -1f), num);
                        vector5 += vector4 * Mathf.InverseLerp(35f, 15f, (player.owner as Player).eatCounter) * 7f;
                    }
                    else
                    {
                        vector3 = Vector3.Slerp(vector3, new Vector2(0f, 1f), num);
                    }
                    // Side view tilts the mask 20° per unit of viewFromSide, swings the anchor
                    // toward -50°, and shifts it 2 units forward and 4 units sideways.
                    if (viewFromSide != 0f)
                    {
                        vector2 = Custom.DegToVec(Custom.VecToDeg(vector2) - 20f * viewFromSide);
                        vector3 = Vector3.Slerp(vector3, Custom.DegToVec(-50f * viewFromSide), Mathf.Abs(viewFromSide));
                        vector5 += vector4 * 2f * Mathf.Abs(viewFromSide);
                        vector5 -= Custom.PerpendicularVector(vector4) * 4f * viewFromSide;
                    }
                    // The final position blends between loose and face positions by the donned
                    // amount.
                    vector = Vector2.Lerp(vector, vector5, num);
                }
            }
            Vector2 drawDarknessPos = Vector2.zero;
            this.overrideDrawVector = new Vector2?(vector);
            this.overrideRotationVector = new Vector2?(vector2);
            this.overrideAnchorVector = new Vector2?(vector3);
            if (this.overrideDrawVector != null)
            {
                drawDarknessPos = this.overrideDrawVector.Value;
            }
            else if (this.attachedTo != null)
            {
                drawDarknessPos = Vector2.Lerp(this.attachedTo.firstChunk.lastPos, this.attachedTo.firstChunk.pos, timeStacker);
            }
            // Darkness is room darkness times the unlit share times 0.8, reduced as
            // fallOffVultureMode rises.
            float num2 = rCam.room.Darkness(drawDarknessPos) * (1f - rCam.room.LightSourceExposure(drawDarknessPos)) * 0.8f * (1f - this.fallOffVultureMode);
            float num3 = Custom.VecToDeg(vector3);
            // Frame index is the anchor angle's share of 180° times 8, rounded and clamped to
            // 0..8; at -90° that gives 4, and the negative sign mirrors the sprite through scaleX.
            int spriteIndex = Custom.IntClamp(Mathf.RoundToInt(Mathf.Abs(num3 / 180f) * 8f), 0, 8);
            float num4 = 1f;
            for (int i = 0; i < 3; i++)
            {
                // A non-empty overrideSprite replaces the "BombadierMask" prefix. All three layers
                // get the same frame and differ only in scale, anchor and colour.
                if (this.overrideSprite != null && this.overrideSprite != "")
                {
                    (sLeaser.sprites[firstSprite + i] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName(this.overrideSprite + spriteIndex.ToString());
                }
                else
                {
                    (sLeaser.sprites[firstSprite + i] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName("BombadierMask" + spriteIndex.ToString());
                }
                sLeaser.sprites[firstSprite + i].scaleX = Mathf.Sign(num3) * num4;
                // anchorY rises from 0.5 at 0° to 0.675 at 100°, with a curve exponent of 2.1.
                sLeaser.sprites[firstSprite + i].anchorY = Custom.LerpMap(Mathf.Abs(num3), 0f, 100f, 0.5f, 0.675f, 2.1f);
                sLeaser.sprites[firstSprite + i].anchorX = 0.5f - vector3.x * 0.1f * Mathf.Sign(num3);
                sLeaser.sprites[firstSprite + i].rotation = Custom.VecToDeg(vector2);
                sLeaser.sprites[firstSprite + i].x = drawDarknessPos.x - camPos.x;
                sLeaser.sprites[firstSprite + i].y = drawDarknessPos.y - camPos.y;
            }
            // The middle layer is made narrower and shorter and the back layer taller and slightly
            // raised; num4 is 1, so it leaves these scales as they are.
            sLeaser.sprites[firstSprite + 1].scaleX *= 0.85f * num4;
            sLeaser.sprites[firstSprite + 1].scaleY = 0.9f * num4;
            sLeaser.sprites[firstSprite + 2].scaleY = 1.1f * num4;
            sLeaser.sprites[firstSprite + 2].anchorY += 0.015f;
            // While the holder blinks, roughly half the frames paint all layers near-white and
            // return early.
            if (this.attachedTo is PlayerCarryableItem && (this.attachedTo as PlayerCarryableItem).blink > 0 && UnityEngine.Random.value < 0.5f)
            {
                for (int j = 0; j < 3; j++)
                {
                    sLeaser.sprites[firstSprite + j].color = new Color(0.95f, 0.95f, 0.95f);
                }
                return;
            }
            // ColorA is whitened by up to 0.35 with fallOffVultureMode, then blended toward
            // palette black by 0.2..0.95 using darkness squared; darkness 0.5 gives 0.25 and a
            // blend of 0.3875.
            this.color = Color.Lerp(Color.Lerp(this.ColorA.rgb, new Color(0.95f, 0.95f, 0.95f), 0.35f * this.fallOffVultureMode), this.blackColor, Mathf.Lerp(0.2f, 0.95f, Mathf.Pow(num2, 2f)));
            sLeaser.sprites[firstSprite].color = this.color;
            // The two back layers are darker still, blended 75..100% toward black.
            sLeaser.sprites[firstSprite + 1].color = Color.Lerp(this.color, this.blackColor, Mathf.Lerp(0.75f, 1f, num2));
            sLeaser.sprites[firstSprite + 2].color = Color.Lerp(this.color, this.blackColor, Mathf.Lerp(0.75f, 1f, num2));
            // Sprites are released once the mask is deleted or is no longer in the camera's room.
            if (this.slatedForDeletetion || this.room != rCam.room)
            {
                sLeaser.CleanSpritesAndRemove();
            }
        }

        public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
        {
            // The cached palette black is what DrawSprites darkens toward.
            this.blackColor = palette.blackColor;
        }

        public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
        {
            // With no container given, the sprites go to the camera's "Items" layer.
            if (newContatiner == null)
            {
                newContatiner = rCam.ReturnFContainer("Items");
            }
            for (int i = 0; i < this.TotalSprites; i++)
            {
                // Sprites are detached first so moving them to a new container leaves none behind
                // in the old one.
                sLeaser.sprites[firstSprite + i].RemoveFromContainer();
            }
            // Children are added back to front, so sprite 0 ends up drawn on top.
            newContatiner.AddChild(sLeaser.sprites[firstSprite + 2]);
            newContatiner.AddChild(sLeaser.sprites[firstSprite + 1]);
            newContatiner.AddChild(sLeaser.sprites[firstSprite]);
        }


        /// <summary>
        /// Facing direction, used as the sprite rotation.
        /// </summary>
        public Vector2 rotationA;

        public Vector2 lastRotationA;

        /// <summary>
        /// Anchor direction, which sets the frame index, the mirroring and the anchors.
        /// </summary>
        public Vector2 rotationB;

        public Vector2 lastRotationB;

        /// <summary>
        /// Spin in degrees per tick: x for rotationA, y for rotationB.
        /// </summary>
        public Vector2 rotVel;

        public int onGroundPos;

        /// <summary>
        /// 0..1 blend from the loose pose to the worn pose.
        /// </summary>
        public float donned;

        public float lastDonned;

        /// <summary>
        /// -1..1 amount of side-on view while worn.
        /// </summary>
        public float viewFromSide;

        public float lastViewFromSide;

        /// <summary>
        /// 0..1 amount that whitens the mask and cancels darkening; it decays each tick.
        /// </summary>
        public float fallOffVultureMode;

        public HSLColor ColorA;

        public HSLColor ColorB;

        public VultureMask.MaskType maskType;

        public BoomMaskGraphics maskGraphics = null;

        /// <summary>
        /// Offset of this mask's sprites within the leaser array.
        /// </summary>
        public int firstSprite;

        public Color blackColor;

        public string overrideSprite;

        public Vector2? overrideDrawVector = null;

        public Vector2? overrideRotationVector = null;

        public Vector2? overrideAnchorVector = null;

        public PhysicalObject attachedTo;

        /// <summary>
        /// The saved and abstract form of the mask, typed as BoomMask, which realizes into a
        /// BoomMask.
        /// </summary>
        public class AbstractBoomMask : AbstractPhysicalObject
        {
            public AbstractBoomMask(World world, WorldCoordinate pos, EntityID ID, int colorSeed, bool Bombadier) : base(world, CreatureTemplateType.BoomMask, null, pos, ID)
            {
                this.colorSeed = colorSeed;
                this.Bombadier = Bombadier;
                // Without an override the sprite override is empty, so DrawSprites-style checks
                // treat it as no override.
                spriteOverride = "";
            }

            /// <summary>
            /// Runs the base constructor first, then replaces the empty override.
            /// </summary>
            public AbstractBoomMask(World world, WorldCoordinate pos, EntityID ID, int colorSeed, bool Bombadier, string spriteOverride) : this(world, pos, ID, colorSeed, Bombadier)
            {
                this.colorSeed = colorSeed;
                this.Bombadier = Bombadier;
                this.spriteOverride = spriteOverride;
            }

            public override void Realize()
            {
                base.Realize();
                // A new BoomMask is created only if the base call did not already realize an
                // object.
                if (realizedObject == null) realizedObject = new BoomMask(this, world);
            }

            public override string ToString()
            {
                // Fields are ID, type, position, colorSeed and a fixed "0". With MSC, another "0"
                // and spriteOverride follow, and then custom data and unrecognized attributes are
                // appended.
                string text = string.Format(CultureInfo.InvariantCulture, "{0}<oA>{1}<oA>{2}<oA>{3}<oA>{4}", new object[]
                {
                ID.ToString(),
                base.type.ToString(),
                pos.SaveToString(),
                colorSeed,
                "0"
                });
                if (ModManager.MSC)
                {
                    text += string.Format(CultureInfo.InvariantCulture, "<oA>{0}<oA>{1}", new object[]
                    {
                    "0",
                    this.spriteOverride
                    });
                    
                }
                text = SaveState.SetCustomData(this, text);
                return SaveUtils.AppendUnrecognizedStringAttrs(text, "<oA>", this.unrecognizedAttributes);
            }

            public int colorSeed;

            public bool Bombadier;

            public Color color;

            public HSLColor ColorA;

            public HSLColor ColorB;

            public string spriteOverride;
        }

        /// <summary>
        /// Both values are registered as soon as the class is loaded.
        /// </summary>
        public class MaskTypes : ExtEnum<MaskTypes>
        {
            public MaskTypes(string value, bool register = false) : base(value, register)
            {
            }

            public static readonly MaskTypes NORMAL = new MaskTypes("NORMAL", true);
            public static readonly MaskTypes BOMBADIER = new MaskTypes("BOMBADIER", true);

        }
    }
}
