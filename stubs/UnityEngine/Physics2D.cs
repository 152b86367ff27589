// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, the 2D colliders, PhysicsMaterial2D, Collision2D) and Physics.autoSimulation: own code, written from the documented behaviour.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    /// <summary>3D physics: only the switch the scripts set. There is no 3D simulation here.</summary>
    public static class Physics
    {
        public static bool autoSimulation { get; set; } = true;
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public sealed class Rigidbody2D : Component
    {
        RigidbodyType2D type = RigidbodyType2D.Dynamic;
        /// <summary>Force-mode forces gathered since the last step; cleared by the step.</summary>
        [NonSerialized] internal Vector2 force;

        public Rigidbody2D() { Physics2D.Register(this); }

        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second, as in Unity.</summary>
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool simulated { get; set; } = true;
        public PhysicsMaterial2D sharedMaterial { get; set; }

        /// <summary>Changing the type clears pending forces; a static body has no velocity.</summary>
        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                if (type == value) return;
                type = value;
                force = Vector2.zero;
                if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0f; }
            }
        }

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        /// <summary>Force: applied over the next step (dv = F dt / m). Impulse: dv = J / m at once. Only dynamic bodies move.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (type != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / Mass;
            else force += f;
        }

        internal float Mass => Math.Max(mass, 1e-4f);
        internal bool Live => !destroyed && owner != null && owner.activeInHierarchy && simulated;
    }

    public abstract class Collider2D : Behaviour
    {
        internal Vector2 offsetValue;
        /// <summary>Set once the shape has been given (by code or from the sprite); copied by Instantiate.</summary>
        internal bool fitted;

        protected Collider2D() { Physics2D.Register(this); }

        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Vector2 offset { get => offsetValue; set { offsetValue = value; fitted = true; } }
        public Rigidbody2D attachedRigidbody => owner == null ? null : owner.GetComponentInParent<Rigidbody2D>(true);

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Shape s = WorldShape(Physics2D.WorldMatrix(transform));
                float z = transform.position.z;
                var b = new Bounds();
                b.SetMinMax(new Vector3(s.min.x, s.min.y, z), new Vector3(s.max.x, s.max.y, z));
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point) => Live && Physics2D.Contains(WorldShape(Physics2D.WorldMatrix(transform)), point);

        /// <summary>The shape in world space, given the transform's local-to-world matrix.</summary>
        internal abstract Shape WorldShape(Matrix4x4 m);
        /// <summary>Takes the sprite's outline as the default shape (Unity does this when the collider is added).</summary>
        internal virtual void FitTo(Bounds spriteBounds) { }

        internal bool Live
        {
            get
            {
                if (destroyed || !enabled || owner == null || !owner.activeInHierarchy) return false;
                Rigidbody2D rb = attachedRigidbody;
                return rb == null || rb.simulated;
            }
        }

        void Awake()
        {
            if (fitted) return;
            fitted = true;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) FitTo(sr.sprite.bounds);
        }

        /// <summary>Disabling (or deactivating, destroying) a collider forgets its contacts.</summary>
        void OnDisable() => Physics2D.Forget(this);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 sizeValue = Vector2.one;
        public Vector2 size { get => sizeValue; set { sizeValue = value; fitted = true; } }

        internal override Shape WorldShape(Matrix4x4 m)
        {
            Vector2 h = sizeValue * 0.5f;
            return Shape.Polygon(m, new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }, offsetValue, true);
        }
        internal override void FitTo(Bounds b) { sizeValue = b.size; offsetValue = b.center; }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        float radiusValue = 0.5f;
        public float radius { get => radiusValue; set { radiusValue = value; fitted = true; } }

        internal override Shape WorldShape(Matrix4x4 m)
        {
            Vector2 c = m.MultiplyPoint3x4(offsetValue);
            Vector3 s = transform.lossyScale;
            float r = radiusValue * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Shape { c = c, r = r, min = c - new Vector2(r, r), max = c + new Vector2(r, r) };
        }
        internal override void FitTo(Bounds b) { radiusValue = Math.Max(b.extents.x, b.extents.y); offsetValue = b.center; }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] pointsValue = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set { pointsValue = (Vector2[])value.Clone(); fitted = true; } }

        internal override Shape WorldShape(Matrix4x4 m) => Shape.Polygon(m, pointsValue, offsetValue, true);
        internal override void FitTo(Bounds b)
        {
            // The stub puts a rectangle around the sprite's bounds. Unity traces the sprite's
            // physics shape instead, so a sprite that is not rectangular gets a different outline
            // there.
            Vector3 mn = b.min, mx = b.max;
            pointsValue = new[] { new Vector2(mn.x, mn.y), new Vector2(mx.x, mn.y), new Vector2(mx.x, mx.y), new Vector2(mn.x, mx.y) };
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] pointsValue = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set { pointsValue = (Vector2[])value.Clone(); fitted = true; } }

        internal override Shape WorldShape(Matrix4x4 m) => Shape.Polygon(m, pointsValue, offsetValue, false);
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        /// <summary>Points from the other collider towards the one receiving the message.</summary>
        public Vector2 normal { get; internal set; }
    }

    /// <summary>What a collider receiving OnCollisionEnter2D is told about the other one.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public ContactPoint2D[] contacts { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    /// <summary>A collider's world-space shape: a circle (pts == null) or a polygon/polyline.</summary>
    internal struct Shape
    {
        public Vector2 c;
        public float r;
        public Vector2[] pts;
        public bool closed;
        public Vector2 min, max;

        public static Shape Polygon(Matrix4x4 m, Vector2[] local, Vector2 offset, bool closed)
        {
            var pts = new Vector2[local.Length];
            Vector2 mn = Vector2.positiveInfinity, mx = Vector2.negativeInfinity;
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = m.MultiplyPoint3x4(local[i] + offset);
                mn = Vector2.Min(mn, pts[i]);
                mx = Vector2.Max(mx, pts[i]);
            }
            return new Shape { pts = pts, closed = closed && pts.Length > 2, min = mn, max = mx };
        }

        public bool BoxOverlaps(Shape o, float margin)
            => min.x - margin <= o.max.x && o.min.x - margin <= max.x && min.y - margin <= o.max.y && o.min.y - margin <= max.y;
    }

    public static class Physics2D
    {
        /// <summary>Closing speeds below this do not bounce (Unity's default bounce threshold).</summary>
        const float BounceThreshold = 1f;
        /// <summary>Contacts persist while the gap is below this (Box2D's polygon skin).</summary>
        const float Skin = 0.01f;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool autoSimulation { get; set; } = true;

        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        /// <summary>Contact memory, in the order the contacts began: solid contacts and trigger overlaps.</summary>
        static readonly List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();
        static readonly List<(Collider2D a, Collider2D b)> overlapping = new List<(Collider2D, Collider2D)>();

        static Physics2D()
        {
            Engine.FixedStep += () => { if (autoSimulation) Step(Time.fixedDeltaTime); };
            Engine.Resetting += () =>
            {
                colliders.Clear(); bodies.Clear(); touching.Clear(); overlapping.Clear();
                gravity = new Vector2(0f, -9.81f);
                autoSimulation = true;
                Physics.autoSimulation = true;
            };
        }

        internal static void Register(Collider2D c) => colliders.Add(c);
        internal static void Register(Rigidbody2D b) => bodies.Add(b);

        internal static void Forget(Collider2D c)
        {
            touching.RemoveAll(p => (object)p.a == c || (object)p.b == c);
            overlapping.RemoveAll(p => (object)p.a == c || (object)p.b == c);
        }

        /// <summary>Advances the simulation by one step of the given length (by hand, as when autoSimulation is off).</summary>
        public static bool Simulate(float step)
        {
            if (step <= 0f) return false;
            Step(step);
            return true;
        }

        /// <summary>The collider overlapping the point; with several, the one with the lowest z.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            float bestZ = 0f;
            // Every live collider counts here, whatever its layer. Unity's default layer mask
            // leaves out the Ignore Raycast layer.
            foreach (Collider2D c in colliders.ToArray())
            {
                if (!c.Live || !Contains(c.WorldShape(WorldMatrix(c.transform)), point)) continue;
                float z = c.transform.position.z;
                if (best == null || z < bestZ) { best = c; bestZ = z; }
            }
            return best;
        }

        /// <summary>Every collider overlapping the circle, in increasing z (stable).</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var circle = new Shape { c = point, r = radius, min = point - new Vector2(radius, radius), max = point + new Vector2(radius, radius) };
            var found = new List<Collider2D>();
            // As in OverlapPoint, layers are not looked at; Unity's default mask leaves out the
            // Ignore Raycast layer.
            foreach (Collider2D c in colliders.ToArray())
                if (c.Live && Overlap(circle, c.WorldShape(WorldMatrix(c.transform)))) found.Add(c);
            var sorted = new List<Collider2D>(found);
            sorted.Sort((x, y) =>
            {
                int byZ = x.transform.position.z.CompareTo(y.transform.position.z);
                return byZ != 0 ? byZ : found.IndexOf(x).CompareTo(found.IndexOf(y));
            });
            return sorted.ToArray();
        }

        struct Touch
        {
            public Collider2D self, other;
            public Vector2 normal, point, relVel;
        }

        static void Step(float dt)
        {
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);

            // Nothing moves and nothing is remembered: the step has no effect.
            if (touching.Count == 0 && overlapping.Count == 0 && !bodies.Exists(x => x.Live && x.bodyType != RigidbodyType2D.Static)) return;

            var live = new List<Collider2D>();
            foreach (Collider2D c in colliders) if (c.Live) live.Add(c);
            int n = live.Count;
            var owners = new Rigidbody2D[n];
            var shapes = new Shape[n];
            for (int i = 0; i < n; i++) owners[i] = live[i].attachedRigidbody;

            // Kinematic bodies move by their velocity.
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (!b.Live || b.bodyType != RigidbodyType2D.Kinematic) continue;
                Transform t = b.transform;
                t.position += (Vector3)(b.velocity * dt);
                if (b.angularVelocity != 0f) t.rotation = Quaternion.AngleAxis(b.angularVelocity * dt, Vector3.forward) * t.rotation;
            }
            // Poses are read from the transforms now; parents shared by many colliders are composed once.
            var worldOf = new Dictionary<Transform, Matrix4x4>();
            for (int i = 0; i < n; i++)
                if (owners[i] == null || owners[i].bodyType != RigidbodyType2D.Dynamic) shapes[i] = live[i].WorldShape(WorldMatrix(live[i].transform, worldOf));

            // Dynamic bodies: integrate, then move their solid circles against the non-dynamic solid colliders.
            var touches = new List<Touch>();
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (!b.Live || b.bodyType != RigidbodyType2D.Dynamic) continue;
                MoveDynamic(b, dt, live, owners, shapes, touches);
            }
            for (int i = 0; i < n; i++)
                if (owners[i] != null && owners[i].bodyType == RigidbodyType2D.Dynamic) shapes[i] = live[i].WorldShape(WorldMatrix(live[i].transform));

            // Solid contacts: OnCollisionEnter2D once per new contact, on both objects.
            var before = new List<(Collider2D, Collider2D)>(touching);
            touching.Clear();
            foreach (Touch t in touches) touching.Add((t.self, t.other));
            // Only OnCollisionEnter2D is sent in this stub. Unity also sends OnCollisionStay2D
            // while a contact lasts and OnCollisionExit2D when it ends.
            foreach (Touch t in touches)
            {
                if (before.Contains((t.self, t.other))) continue;
                Rigidbody2D selfBody = t.self.attachedRigidbody, otherBody = t.other.attachedRigidbody;
                if (!Remembered(touching, t.self, t.other)) continue;
                Send(t.self, "OnCollisionEnter2D", new Collision2D
                {
                    collider = t.other, rigidbody = otherBody, relativeVelocity = -t.relVel,
                    contacts = new[] { new ContactPoint2D { point = t.point, normal = t.normal } },
                });
                if (!Remembered(touching, t.self, t.other)) continue;
                Send(t.other, "OnCollisionEnter2D", new Collision2D
                {
                    collider = t.self, rigidbody = selfBody, relativeVelocity = t.relVel,
                    contacts = new[] { new ContactPoint2D { point = t.point, normal = -t.normal } },
                });
            }

            // Triggers: pairs with a trigger and at least one moving (dynamic or kinematic) body.
            var current = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
            {
                if (!Moving(owners[i])) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || Moving(owners[j]) && j < i) continue;
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if ((object)owners[i] == owners[j]) continue;
                    if (shapes[i].BoxOverlaps(shapes[j], 0f) && Overlap(shapes[i], shapes[j])) current.Add((live[i], live[j]));
                }
            }
            var old = new List<(Collider2D, Collider2D)>(overlapping);
            overlapping.Clear();
            overlapping.AddRange(current);
            foreach (var (a, b) in current)
            {
                string message = old.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (Remembered(overlapping, a, b)) Send(a, message, b);
                if (Remembered(overlapping, a, b)) Send(b, message, a);
            }
            foreach (var (a, b) in old)
            {
                // A pair whose collider is no longer live gets no OnTriggerExit2D, and Forget
                // drops a disabled collider's pairs without any message. In Unity,
                // Physics2D.callbacksOnDisable is on by default, so disabling a collider still
                // sends the exit callbacks.
                if (current.Contains((a, b)) || !a.Live || !b.Live) continue;
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
        }

        static Matrix4x4 WorldMatrix(Transform t, Dictionary<Transform, Matrix4x4> memo)
        {
            if (memo.TryGetValue(t, out Matrix4x4 m)) return m;
            m = Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale);
            if (t.parentTransform != null) m = Affine(WorldMatrix(t.parentTransform, memo), m);
            memo[t] = m;
            return m;
        }

        /// <summary>a * b for affine matrices (bottom row 0,0,0,1).</summary>
        static Matrix4x4 Affine(Matrix4x4 a, Matrix4x4 b)
        {
            var m = new Matrix4x4();
            m.m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20;
            m.m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21;
            m.m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22;
            m.m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m02 * b.m23 + a.m03;
            m.m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20;
            m.m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21;
            m.m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22;
            m.m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m12 * b.m23 + a.m13;
            m.m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20;
            m.m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21;
            m.m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22;
            m.m23 = a.m20 * b.m03 + a.m21 * b.m13 + a.m22 * b.m23 + a.m23;
            m.m33 = 1f;
            return m;
        }

        internal static Matrix4x4 WorldMatrix(Transform t) => WorldMatrix(t, new Dictionary<Transform, Matrix4x4>());

        static bool Moving(Rigidbody2D b) => b != null && b.bodyType != RigidbodyType2D.Static;

        static bool Remembered(List<(Collider2D, Collider2D)> memory, Collider2D a, Collider2D b)
            => memory.Contains((a, b)) && a.Live && b.Live;

        static void Send(Collider2D c, string message, object arg)
        {
            foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>())
                if (!mb.destroyed) Lifecycle.CallWith(mb, message, arg);
        }

        /// <summary>v += dt (g gravityScale + F/m), then x += v dt in sub-steps short enough that a circle cannot pass through
        /// a thin collider; each penetration is pushed out and the closing velocity reflected with the mixed restitution,
        /// with friction on the tangential velocity (the circle spins about its centre).</summary>
        static void MoveDynamic(Rigidbody2D b, float dt, List<Collider2D> live, Rigidbody2D[] owners, Shape[] shapes, List<Touch> touches)
        {
            Transform tr = b.transform;
            Vector3 start = tr.position;
            Vector2 pos = start;
            float m = b.Mass;
            Vector2 v = b.velocity + (gravity * b.gravityScale + b.force / m) * dt;
            b.force = Vector2.zero;
            v *= 1f / (1f + dt * Math.Max(b.drag, 0f));
            float w = b.angularVelocity * Mathf.Deg2Rad * (1f / (1f + dt * Math.Max(b.angularDrag, 0f)));

            var circles = new List<int>();
            var offsets = new List<Vector2>();
            var radii = new List<float>();
            for (int i = 0; i < live.Count; i++)
            {
                // Only a dynamic body's non-trigger circle colliders take part in solid contacts
                // here. In Unity its box, polygon and edge colliders collide as well.
                if ((object)owners[i] != b || live[i].isTrigger || !(live[i] is CircleCollider2D)) continue;
                Shape s = live[i].WorldShape(WorldMatrix(live[i].transform));
                circles.Add(i);
                offsets.Add(s.c - pos);
                radii.Add(s.r);
            }

            float rMin = float.MaxValue;
            foreach (float r in radii) rMin = Math.Min(rMin, r);
            int sub = 1;
            if (circles.Count > 0 && rMin > 1e-4f)
                sub = Math.Min(64, Math.Max(1, (int)Math.Ceiling(v.magnitude * dt / (0.25f * rMin))));
            float h = dt / sub;

            // Obstacles near enough to be reached this step (speed can at most be kept through a bounce).
            var near = new List<int>();
            float reach = 2f * v.magnitude * dt + Skin;
            for (int j = 0; j < live.Count; j++)
            {
                // Dynamic owners are skipped as obstacles, so two dynamic bodies never collide in
                // this stub, unlike Unity, where they do.
                if (live[j].isTrigger || (object)owners[j] == b || owners[j] != null && owners[j].bodyType == RigidbodyType2D.Dynamic) continue;
                for (int k = 0; k < circles.Count; k++)
                {
                    Vector2 c = pos + offsets[k];
                    float e = radii[k] + reach;
                    var sweep = new Shape { min = c - new Vector2(e, e), max = c + new Vector2(e, e) };
                    if (sweep.BoxOverlaps(shapes[j], 0f)) { near.Add(j); break; }
                }
            }

            for (int s = 0; s < sub; s++)
            {
                pos += v * h;
                for (int k = 0; k < circles.Count; k++)
                {
                    Collider2D self = live[circles[k]];
                    float r = radii[k];
                    // Each circle is treated as a uniform disc of the body's whole mass about its
                    // own centre. Unity derives the inertia from all of the body's colliders about
                    // its centre of mass.
                    float inertia = 0.5f * m * r * r;
                    foreach (int j in near)
                    {
                        Collider2D other = live[j];
                        Vector2 c = pos + offsets[k];
                        var probe = new Shape { c = c, r = r, min = c - new Vector2(r, r), max = c + new Vector2(r, r) };
                        if (!probe.BoxOverlaps(shapes[j], Skin) || !CircleContact(c, r, shapes[j], out Vector2 nrm, out float depth)) continue;

                        Vector2 vOther = owners[j] != null && owners[j].bodyType == RigidbodyType2D.Kinematic ? owners[j].velocity : Vector2.zero;
                        if (!touches.Exists(t => (object)t.self == self && (object)t.other == other))
                            touches.Add(new Touch { self = self, other = other, normal = nrm, point = c - nrm * r, relVel = v - vOther });
                        if (depth > 0f) pos += nrm * depth;

                        Vector2 rA = -nrm * r;
                        Vector2 vRel = v + new Vector2(-w * rA.y, w * rA.x) - vOther;
                        float vn = Vector2.Dot(vRel, nrm);
                        if (vn >= 0f) continue;
                        float e = -vn > BounceThreshold ? Restitution(self, other) : 0f;
                        float jn = -(1f + e) * vn * m;
                        v += nrm * (jn / m);
                        var tangent = new Vector2(nrm.y, -nrm.x);
                        float rCrossT = rA.x * tangent.y - rA.y * tangent.x;
                        float jt = -Vector2.Dot(vRel, tangent) / (1f / m + rCrossT * rCrossT / inertia);
                        float maxJt = Friction(self, other) * jn;
                        jt = Mathf.Clamp(jt, -maxJt, maxJt);
                        v += tangent * (jt / m);
                        w += rCrossT * jt / inertia;
                    }
                }
            }

            b.velocity = v;
            b.angularVelocity = w * Mathf.Rad2Deg;
            tr.position = new Vector3(pos.x, pos.y, start.z);
            if (w != 0f) tr.rotation = Quaternion.AngleAxis(w * Mathf.Rad2Deg * dt, Vector3.forward) * tr.rotation;
        }

        static PhysicsMaterial2D MaterialOf(Collider2D c) => c.sharedMaterial ?? c.attachedRigidbody?.sharedMaterial;
        static float Restitution(Collider2D a, Collider2D b)
            => Math.Max(MaterialOf(a)?.bounciness ?? 0f, MaterialOf(b)?.bounciness ?? 0f);
        static float Friction(Collider2D a, Collider2D b)
            => (float)Math.Sqrt((MaterialOf(a)?.friction ?? 0.4f) * (MaterialOf(b)?.friction ?? 0.4f));

        // ---------------- geometry ----------------

        /// <summary>Circle against a shape: the normal points from the shape towards the circle; depth &gt; 0 is penetration.</summary>
        static bool CircleContact(Vector2 c, float r, Shape s, out Vector2 normal, out float depth)
        {
            if (s.pts == null)
            {
                Vector2 d = c - s.c;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = r + s.r - dist;
            }
            else
            {
                Vector2 q = Closest(s, c, out Vector2 segment);
                Vector2 d = c - q;
                float dist = d.magnitude;
                bool inside = s.closed && Inside(s.pts, c);
                if (dist > 1e-6f) normal = inside ? -d / dist : d / dist;
                else
                {
                    normal = new Vector2(-segment.y, segment.x).normalized;
                    if (s.closed && Inside(s.pts, c + normal * 1e-3f)) normal = -normal;
                }
                depth = inside ? r + dist : r - dist;
            }
            return depth > -Skin;
        }

        /// <summary>The nearest point of the outline (each edge, closing edge included for polygons).</summary>
        static Vector2 Closest(Shape s, Vector2 p, out Vector2 segment)
        {
            Vector2 best = s.pts[0];
            segment = Vector2.right;
            float bestSq = float.MaxValue;
            int count = s.closed ? s.pts.Length : s.pts.Length - 1;
            if (count <= 0) return best;
            for (int i = 0; i < count; i++)
            {
                Vector2 a = s.pts[i], b = s.pts[(i + 1) % s.pts.Length], ab = b - a;
                float len = ab.sqrMagnitude;
                float t = len > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len) : 0f;
                Vector2 q = a + ab * t;
                float sq = (p - q).sqrMagnitude;
                if (sq < bestSq) { bestSq = sq; best = q; segment = ab; }
            }
            return best;
        }

        /// <summary>Even-odd point-in-polygon (works for concave outlines).</summary>
        static bool Inside(Vector2[] pts, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                if ((pts[i].y > p.y) != (pts[j].y > p.y) &&
                    p.x < (pts[j].x - pts[i].x) * (p.y - pts[i].y) / (pts[j].y - pts[i].y) + pts[i].x)
                    inside = !inside;
            }
            return inside;
        }

        internal static bool Contains(Shape s, Vector2 p)
        {
            if (s.pts == null) return (p - s.c).sqrMagnitude <= s.r * s.r;
            return s.closed && Inside(s.pts, p);
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (!a.BoxOverlaps(b, 0f)) return false;
            if (a.pts == null && b.pts == null) return (a.c - b.c).sqrMagnitude < (a.r + b.r) * (a.r + b.r);
            if (a.pts == null) return CircleOverlapsOutline(a, b);
            if (b.pts == null) return CircleOverlapsOutline(b, a);
            int ca = a.closed ? a.pts.Length : a.pts.Length - 1, cb = b.closed ? b.pts.Length : b.pts.Length - 1;
            for (int i = 0; i < ca; i++)
                for (int j = 0; j < cb; j++)
                    if (SegmentsCross(a.pts[i], a.pts[(i + 1) % a.pts.Length], b.pts[j], b.pts[(j + 1) % b.pts.Length])) return true;
            return b.closed && Inside(b.pts, a.pts[0]) || a.closed && Inside(a.pts, b.pts[0]);
        }

        static bool CircleOverlapsOutline(Shape circle, Shape s)
        {
            if (s.closed && Inside(s.pts, circle.c)) return true;
            return (Closest(s, circle.c, out _) - circle.c).sqrMagnitude < circle.r * circle.r;
        }

        static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q2 - q1, p1 - q1), d2 = Cross(q2 - q1, p2 - q1);
            float d3 = Cross(p2 - p1, q1 - p1), d4 = Cross(p2 - p1, q2 - p1);
            return (d1 > 0f) != (d2 > 0f) && (d3 > 0f) != (d4 > 0f);
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
    }
}
