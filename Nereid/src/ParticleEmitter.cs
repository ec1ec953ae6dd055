using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
    /// <summary>
    /// Particle emitter resides in the world space to emit particles
    /// up to the defined maximum.
    /// </summary>
    public abstract class ParticleEmitter
    {
        /// <summary>
        /// k_iMaxVertices is 1536 = 256 × 6. Each particle fills three consecutive vertices in
        /// UpdateParticleBatch.
        /// </summary>
        private const int k_iMaxParticles = 256;				// Max 256 particles per emitter
        private const int k_iMaxVertices = 1536;				// Max 1536 vertices per emitter
        protected bool m_bUpdateBatch;							// Indicates whether batch needs updating
        protected bool m_Active;								// Indicates whether the emitter is active
        protected long m_ParticleCount;							// Indicates the number of active particles
        protected float m_Rotation;								// Holds emitter rotation in radians
        protected Vector2 m_Position;							// Holds emitter position
        protected Vector2 m_ParticleForce;                      // Holds acceration for particles
        protected NoduleList<Particle> m_ParticleList;			// Holds active particles
        protected Texture2D m_Texture;							// Holds particle texture

        // Particle arrays
        protected VertexPTC[] m_Vertices = new VertexPTC[k_iMaxVertices];
        /// <summary>
        /// Identity indices; every value up to 1535 fits in a ushort.
        /// </summary>
        protected ushort[] m_IndexBuffer = new ushort[k_iMaxVertices];
        /// <summary>
        /// Three streams: position Float3, UV Float2 and colour Float4, matching the SetVertices
        /// calls in Render.
        /// </summary>
        protected VertexBuffer m_VertexBuffer = new VertexBuffer(k_iMaxVertices, k_iMaxVertices, VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4);

        /// <summary>
        /// Constructor for the emitter.
        /// </summary>
        public ParticleEmitter()
        {
            m_Texture = null;
            m_ParticleCount = 0;
            m_Active = false;
            m_bUpdateBatch = false;
            m_Rotation = 0.0f;
            m_Position = Vector2.Zero;
            m_ParticleForce = Vector2.Zero;

            // Particle management
            m_ParticleList = new NoduleList<Particle>();

            // Pre-assign vertexes to their arrays
            for (int iVertex = 0; iVertex < k_iMaxVertices; ++iVertex)
            {
                m_Vertices[iVertex] = new VertexPTC();
            }

            for (ushort iIndex = 0; iIndex < k_iMaxVertices; ++iIndex)
            {
                m_IndexBuffer[iIndex] = iIndex;
            }

            m_VertexBuffer.SetIndices(m_IndexBuffer);
        }

        /// <summary>
        /// General emitter update, calls the user supplied routine.
        /// 1. Updates all particle positions
        /// 2. Removes expired particles returning them to the global pool
        /// 3. Calls the user update to allow custom changes from the parent
        /// 4. Sets a flag to indicate changes needing batching
        /// </summary>
        /// <param name="time">Elapsed time on this frame</param>
        public void Update(float time)
        {
            // Recounted from the live list on every update, leaving out particles freed below.
            m_ParticleCount = 0;

            for (Nodule<Particle> attachNode = m_ParticleList.First; attachNode != null; attachNode = attachNode.Next)
            {
                Particle particle = attachNode.Value;
                particle.Update(time);

                if (particle.HasExpired())
                {
                    // Send free on pool
                    attachNode = attachNode.GetRealPrev();
                    // attachNode was stepped back to the real previous node (possibly the head
                    // sentinel) before freeing, so the loop's Next resumes at the freed node's
                    // successor.
                    ParticleEngine.Instance.FreeParticle(particle);
                    continue;
                }

                ++m_ParticleCount;
            }

            // Call user code
            Tick(time);

            // Now need to batch
            m_bUpdateBatch = true;
        }

        /// <summary>
        /// Called by any update to batch particles.
        /// </summary>
        public void UpdateParticleBatch()
        {
            int index = 0;

            for (Nodule<Particle> attachNode = m_ParticleList.First; attachNode != null; attachNode = attachNode.Next)
            {
                Particle particle = attachNode.Value;
                particle.Render(ref m_Vertices, index, 0.0f);

                index += 3;
            }
        }

        /// <summary>
        /// Called during Render to issue draw call to the GPU. 
        /// </summary>
        /// <param name="z">Z depth</param>
        public void Render(float z)
        {
            if (m_ParticleCount != 0)
            {
                // Three vertices per particle. For example, 10 particles give 30 vertices, drawn
                // as 10 triangles.
                long numParticles = m_ParticleCount * 3;
                // Nine floats (36 bytes) per VertexPTC. The offsets below assume UV at 0, position
                // at 2 floats and colour at 5 floats.
                int stride = sizeof(float) * 9;

                for (int iVertex = 0; iVertex < numParticles; ++iVertex)
                {
                    // The batch is built with z 0; the emitter depth is written here on every
                    // Render.
                    m_Vertices[iVertex].pz = z;
                }

				// Graphics.SetTexture skips rebinding when this texture is already bound.
				Graphics.SetTexture(m_Texture);

                m_VertexBuffer.SetVertices(0, m_Vertices, sizeof(float) * 2, stride);
                m_VertexBuffer.SetVertices(1, m_Vertices, 0, stride);
                m_VertexBuffer.SetVertices(2, m_Vertices, sizeof(float) * 5, stride);

                Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
				Graphics.GetContext().DrawArrays(DrawMode.Triangles, 0, (int)numParticles);
            }
        }

        /// <summary>
        /// Adds a particle to the emitter queue.
        /// </summary>
        /// <returns>Pointer to the created particle</returns>
        public Particle AddParticle()
        {
            Particle particle = ParticleEngine.Instance.AllocParticle();

            if (particle != null)
            {
                // Null means the engine's pool returned no particle. Front insertion makes the
                // newest particle the first one batched.
                m_ParticleList.AddFirst(particle.GetAttachNode());
                m_ParticleCount++;
            }

            return particle;
        }

        /// <summary>
        /// Custom update called during emitter updates.
        /// </summary>
        /// <param name="time">Elapsed time</param>
        public abstract void Tick(float time);

        /// <summary>
        /// Applies a force to all particles
        /// </summary>
        /// <param name="force">Force in x and y</param>
        public void ApplyForce(ref Vector2 force)
        {
            for (Nodule<Particle> attachNode = m_ParticleList.First; attachNode != null; attachNode = attachNode.Next)
            {
                Particle particle = attachNode.Value;
                particle.ApplyForce(force.X, force.Y);
            }
        }

        /// <summary>
        /// Applies y force only
        /// </summary>
        /// <param name="force">Force in y</param>
        public void ApplyYForce(float force)
        {
            for (Nodule<Particle> attachNode = m_ParticleList.First; attachNode != null; attachNode = attachNode.Next)
            {
                Particle particle = attachNode.Value;
                particle.ApplyYForce(force);
            }
        }

        /// <summary>
        /// Sets the particle texture for the emitter
        /// </summary>
        /// <param name="texture">Reference to texture</param>
        public void SetTexture(Texture2D texture)
        {
            m_Texture = texture;
        }

        /// <summary>
        /// Sets the emitter position
        /// </summary>
        /// <param name="pos">Position</param>
        public void SetPosition(ref Vector2 pos)
        {
            m_Position = pos;
        }

        /// <summary>
        /// Sets the emitter rotation
        /// </summary>
        /// <param name="rotation">Rotation in radians</param>
        public void SetRotation(float rotation)
        {
            m_Rotation = rotation;
        }

        /// <summary>
        /// Sets the particle force
        /// </summary>
        /// <param name="force">Particle force outside of affectors</param>
        public void SetParticleForce(ref Vector2 force)
        {
            m_ParticleForce = force;
        }

        /// <summary>
        /// Activates emitter (allows update and rendering)
        /// </summary>
        /// <param name="bValue">Active or not</param>
        public void Activate(bool bValue)
        {
            m_Active = bValue;
        }
    }
}
