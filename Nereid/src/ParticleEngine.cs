/*
 * Keeps a fixed pool of 2048 Particle objects, created once, and hands them out through a free
 * list built from each particle's attach node. Reset, or Initialise, must run before the first
 * AllocParticle, since the constructor leaves the free list empty.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace Nereid
{
    public class ParticleEngine
    {
        private static readonly ParticleEngine _instance = new ParticleEngine();
        
        public static ParticleEngine Instance
        {
            get
            {
                return (_instance);
            }
        }

        private const int k_iMaxParticles = 2048;

		private Particle[] m_Particles;
		private NoduleList<Particle> m_FreeParticleList;

		public ParticleEngine()
		{
			m_Particles = new Particle[k_iMaxParticles];
			m_FreeParticleList = new NoduleList<Particle>();
            
			for ( int i = 0; i < k_iMaxParticles; ++i )
			{
				m_Particles[ i ] = new Particle();
			}
		}

		public void Initialise()
		{
			Reset();
		}

		public void Reset()
		{
            for ( int i = 0; i < k_iMaxParticles; ++i )
			{
				// Each node is detached before joining the free list's tail, so particles in use
				// also return to the pool.
				m_Particles[ i ].GetAttachNode().Remove();
				m_FreeParticleList.AddTail( m_Particles[ i ].GetAttachNode() );
			}	
		}

		/** Allocation of a particle free to be used */
		public Particle AllocParticle()
		{
			// Returns null once every pooled particle is in use.
			Nodule<Particle> node = m_FreeParticleList.RemoveHead();
			if ( null == node )
			{
				/**< Max paricle limit reached */
				return null;
			}
			
			return ( node.GetObject() );
		}

		public void FreeParticle( Particle p )
		{
			p.GetAttachNode().Remove();
			m_FreeParticleList.AddTail( p.GetAttachNode() );
		}


    }
}
