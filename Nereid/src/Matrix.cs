/*
 * Matrix stack held in one shared instance. It has separate world and view stacks of fixed depth
 * plus one projection matrix, and Mode chooses which stack the push, pop and transform calls act
 * on. After every change, projection × view top × world top is recomputed and uploaded to uniform
 * 0 of Graphics.GetShaderProgram(). Setup must run first, because it allocates the stacks.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class Matrix
	{
		private static readonly Matrix _instance = new Matrix();
		
		private MatrixMode m_currentMatrixMode;
		
		private int m_iCurrentWorldMatrixIndex;
		private int m_iCurrentViewMatrixIndex;
		
		private int m_iStackDepth;
		
		private Matrix4 m_projectionMatrix;
		private Matrix4 m_currentMatrix;

		private Matrix4[] m_worldMatrixStack;
		private Matrix4[] m_viewMatrixStack;
		private Matrix4[]	m_currentMatrixStack;
		
		private Matrix()
		{
		}
			
		/// <summary>
		/// Every slot starts as identity, both indices start at 0 and the world stack is active;
		/// iStackDepth limits how many nested pushes fit.
		/// </summary>
		public static void Setup(int iStackDepth) {
			_instance.m_worldMatrixStack = new Matrix4[iStackDepth];
			_instance.m_viewMatrixStack = new Matrix4[iStackDepth];
			for (int i = 0; i < iStackDepth; ++i) {
				_instance.m_worldMatrixStack[i] = Matrix4.Identity;
				_instance.m_viewMatrixStack[i] = Matrix4.Identity;
			}
			
			_instance.m_projectionMatrix = Matrix4.Identity;
			_instance.m_currentMatrix = Matrix4.Identity;
			
			_instance.m_iStackDepth = iStackDepth;
			_instance.m_iCurrentWorldMatrixIndex = 0;
			_instance.m_iCurrentViewMatrixIndex = 0;
			
			Mode = MatrixMode.eMM_World;
			
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void PushMatrix() {
			_instance.IncrementCurrentModeIndex();
			// The new top starts as a copy of the one below, so later transforms build on the
			// parent. Pushing past iStackDepth - 1 throws IndexOutOfRangeException.
			_instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()] = _instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()-1];
			
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void PopMatrix() {
			// Only the index moves, and the old top is overwritten by the next push. Popping at
			// index 0 leaves the index at -1, and the next access throws.
			_instance.DecrementCurrentModeIndex();
			
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		/// <summary>
		/// The product is also cached for CurrentMatrix(); iIndex selects the shader uniform and
		/// defaults to 0.
		/// </summary>
		public static void BindCurrentMatrix(ShaderProgram shader, int iIndex=0) {
			_instance.m_currentMatrix = _instance.m_projectionMatrix *
										_instance.m_viewMatrixStack[_instance.m_iCurrentViewMatrixIndex] *
										_instance.m_worldMatrixStack[_instance.m_iCurrentWorldMatrixIndex];
			shader.SetUniformValue(iIndex, ref _instance.m_currentMatrix);
		}
		
		public static Matrix4 CurrentMatrix() {
			return _instance.m_currentMatrix;
		}
		
		public static Matrix4 CurrentWorldMatrix() {
			return _instance.m_worldMatrixStack[_instance.m_iCurrentWorldMatrixIndex];
		}
		
		public static Matrix4 CurrentProjectionMatrix() {
			return _instance.m_projectionMatrix;
		}
		
		public static MatrixMode Mode {
			get { return _instance.m_currentMatrixMode; }
			// m_currentMatrixStack is the same array as the chosen stack, so writes through it
			// land directly in the view or world stack.
			set {
				_instance.m_currentMatrixMode = value;
				if (_instance.m_currentMatrixMode == MatrixMode.eMM_View) {
					_instance.m_currentMatrixStack = _instance.m_viewMatrixStack;
				} else {
					_instance.m_currentMatrixStack = _instance.m_worldMatrixStack;
				}
			}
		}
		
		private int GetCurrentModeIndex() {
			return (Mode == MatrixMode.eMM_View) ? m_iCurrentViewMatrixIndex : m_iCurrentWorldMatrixIndex;
		}
		private void IncrementCurrentModeIndex() {
			
			if (Mode == MatrixMode.eMM_View) {
				m_iCurrentViewMatrixIndex++;
			} else {
				m_iCurrentWorldMatrixIndex++;
			}
		}
		private void DecrementCurrentModeIndex() {
			if (Mode == MatrixMode.eMM_View) {
				m_iCurrentViewMatrixIndex--;
			} else {
				m_iCurrentWorldMatrixIndex--;
			}
		}

		public static void Identity() {
			_instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()] = Matrix4.Identity;
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void Ortho(float left, float right, float bottom, float top, float near, float far) {
			// Projection is not stacked: this replaces it outright, and pushes and pops leave it
			// unchanged.
			Matrix4.Ortho(left, right, bottom, top, near, far, out _instance.m_projectionMatrix);
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void Translate(float x, float y, float z) {
			// Right-multiplies the active top so the new transform composes with the existing one;
			// Rotate and Scale do the same.
			_instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()] *= Matrix4.Translation(x, y, z);
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void Rotate(float x, float y, float z) {
			_instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()] *= Matrix4.RotationXyz(x, y, z);
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
		
		public static void Scale(float x, float y, float z) {
			_instance.m_currentMatrixStack[_instance.GetCurrentModeIndex()] *= Matrix4.Scale(x, y, z);
			BindCurrentMatrix(Graphics.GetShaderProgram());
		}
	}

}
