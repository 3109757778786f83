/*
 * Places a decal at a random spot around its parent and tints it by how closely this object's
 * forward axis lines up with the camera. Start caches the main camera's forward, instantiates the
 * decal prefab, builds the mesh helpers, fills eight directions and calls SetRandomPosition.
 * SetRandomPosition places the object, aims it at the parent and raycasts to project the decal.
 * Update tints the decal until the puzzle reporter fires, then runs Solve once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Edelweiss.DecalSystem;

namespace Scripts.ForceAwarenessInventory
{
	public class DynamicDecalPlacement : MonoBehaviour
	{
		[SerializeField]
		private DS_Decals m_DecalsPrefab = null;
		[Attributes.Require]
		[SerializeField]
		private ModulePresentationV2.AbstractMonitorBehaviour _puzzleSolvedReporter;
		[SerializeField]
		private Color _startColor;
		[SerializeField]
		private Color _foundColor;
		[SerializeField]
		private Color _openColor;
		[SerializeField]
		private Effects.GameObjectTogglerRunnableBehaviour _gameObjectToggler;
		private DS_Decals m_DecalsInstance = null; 
		/// <summary>
		/// Eight candidate directions around the parent, normalized in Start; SetRandomPosition
		/// picks one of them.
		/// </summary>
		private Vector3[] placements = new Vector3[8];

		// Decals Mesh Helpers
		private DecalsMesh						m_DecalsMesh = null;
		private DecalsMeshCutter				m_DecalsMeshCutter = null;

		// Transform Vectors To One Decals Space
		private Matrix4x4						m_WorldToDecalsMatrix;
	
		// Example Projector Properties
		private List<DecalProjector>			m_DecalProjectors = new List<DecalProjector>();
		[SerializeField]
		private float							m_MeshOffset = 0.0f;
		[SerializeField]
		private int 							m_MaximumNumberOfProjectors = 50;
		[SerializeField]
		private float							m_DecalProjectorOffset = 0.5f;
		[SerializeField]
		private Vector3							m_DecalProjectorScale = new Vector3(1, 1, 1);
		[SerializeField]
		private float							m_CullingAngle = 80.0f;
		private int								m_UVRectangleIndex = 0;

		/// <summary>
		/// The main camera's forward, sampled once in Start; later camera movement is not tracked.
		/// </summary>
		private Vector3 _cameraForward;

		private bool _solved;
		private bool _done;
		/// <summary>
		/// The absolute dot product right after placement; Update treats this value as zero
		/// progress.
		/// </summary>
		private float _startingDotProductValue;

		private void Start()
		{
			_puzzleSolvedReporter.Reported += PuzzleSolvedReporter_Reported;

			_cameraForward = Camera.main.transform.forward;
			transform.LookAt(Vector3.zero);

			// Instantiate Decals Prefab
			m_DecalsInstance = Object.Instantiate(m_DecalsPrefab);

			_gameObjectToggler.Object = m_DecalsInstance.gameObject;

			// How To Setup Create a DecalsMesh
			m_DecalsMesh = new DecalsMesh(m_DecalsInstance);
			m_DecalsMesh.PreserveVertexColorArrays = true;

			// How To Setup Decals Mesh Cutter
			m_DecalsMeshCutter = new DecalsMeshCutter();

			// Local Decals Matrix Example
			m_WorldToDecalsMatrix = m_DecalsInstance.CachedTransform.worldToLocalMatrix;

			placements[0] = new Vector3(-1f, -0.435f, 0.033f);
			placements[0] = placements[0].normalized;
			
			placements[1] = new Vector3(-1f, 0, 0f);
			placements[1] = placements[1].normalized;

			placements[2] = new Vector3(0f, 1, -1f);
			placements[2] = placements[2].normalized;

			placements[3] = new Vector3(0f, -1f, -1f);
			placements[3] = placements[3].normalized;

			placements[4] = new Vector3(0.5f, 0.5f, -1f);
			placements[4] = placements[4].normalized;

			placements[5] = new Vector3(0.5f, -0.5f, -1f);
			placements[5] = placements[5].normalized;

			placements[6] = new Vector3(-0.5f, 0.5f, -1f);
			placements[6] = placements[6].normalized;

			placements[7] = new Vector3(-0.5f, -0.5f, -1f);
			placements[7] = placements[7].normalized;
			SetRandomPosition();
		}

		private void PuzzleSolvedReporter_Reported(object sender, System.EventArgs e)
		{
			_solved = true;
		}

		private void SetRandomPosition()
		{
			// Round(value*7) yields 0..7, but the two end indices get roughly half the chance of
			// indices 1..6, because only values below about 1/14 round to 0.
			int randomPlacement = (int)Mathf.Round(Random.value * 7f);
			// The unit direction times 2 puts the object two units from the parent; for example,
			// index 1 gives an offset of (-2, 0, 0).
			Vector3 finalPosition = placements[randomPlacement] * 2f;
			transform.position = transform.parent.position + finalPosition;
			// Facing the parent makes the raycast in CastRay travel from outside toward the
			// parent's centre.
			transform.LookAt(transform.parent.position);
			_startingDotProductValue = Mathf.Abs(Vector3.Dot(transform.forward, _cameraForward));

			CastRay();
		}

		private void Update()
		{
			if (!_solved)
			{
				float tempValue = Mathf.Abs(Vector3.Dot(transform.forward, _cameraForward));
				if (tempValue < _startingDotProductValue)
				{
					tempValue = 0;
				}
				else
				{
					// Remaps so the starting alignment is 0 and full alignment is 1. With a start
					// of 0.4 and a current value of 0.7, (0.7-0.4)/(1-0.4) = 0.5. Anything below
					// the start clamps to 0.
					tempValue = (tempValue - _startingDotProductValue) / (1f - _startingDotProductValue);
				}
				
				m_DecalsInstance.CurrentMaterial.color = Color.Lerp(_startColor, _foundColor, tempValue);				
			}
			else if (!_done && _solved)
			{
				// _done ensures Solve starts only once after the report.
				_done = true;
				StartCoroutine("Solve");
			}
		}

		private IEnumerator Solve()
		{
			float timer = 0;
			Color currentColor = m_DecalsInstance.CurrentMaterial.color;
			// Each loop lasts about one second, because timer accumulates elapsed seconds. The
			// second loop fades from the colour the first one ended on down to clear.
			while (timer < 1)
			{
				timer += Time.deltaTime;
				m_DecalsInstance.CurrentMaterial.color = Color.Lerp(currentColor, Color.white, timer);
				yield return new WaitForSeconds(Time.deltaTime);
			}
			timer = 0;
			currentColor = m_DecalsInstance.CurrentMaterial.color;
			while (timer < 1)
			{
				timer += Time.deltaTime;
				m_DecalsInstance.CurrentMaterial.color = Color.Lerp(currentColor, Color.clear, timer);
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}

		private void CastRay()
		{
			Ray l_Ray = new Ray(transform.position, transform.forward);
			RaycastHit l_RaycastHit;

			// Casts along this object's forward, toward the parent. With no hit, no decal is
			// added.
			if(Physics.Raycast(transform.position, transform.forward, out l_RaycastHit)){
				print("hit cube");
				AddDecalProjector(l_Ray, l_RaycastHit);
			}
		}

		public void AddDecalProjector(Ray a_Ray, RaycastHit a_RaycastHit)
		{
			MeshCollider l_MeshCollider = a_RaycastHit.collider.GetComponent<MeshCollider>();
			MeshFilter l_MeshFilter = a_RaycastHit.collider.GetComponent<MeshFilter>();

			// A MeshCollider's mesh takes precedence over a MeshFilter's. Without either, or with
			// no mesh assigned, nothing happens.
			if (l_MeshCollider != null || l_MeshFilter != null)
			{
				Mesh l_Mesh = null;
				if (l_MeshCollider != null)
				{
					l_Mesh = l_MeshCollider.sharedMesh;
				}
				else if (l_MeshFilter != null)
				{
					l_Mesh = l_MeshFilter.sharedMesh;
				}
				
				if (l_Mesh != null)
				{
					// The projector sits m_DecalProjectorOffset back along the ray from the hit
					// point, which is 0.5 units in front of the surface with the default value.
					Vector3 l_DecalProjectorPosition = a_RaycastHit.point - m_DecalProjectorOffset * a_Ray.direction.normalized;
					Quaternion l_DecalProjectorRotation = ProjectorRotationUtility.ProjectorRotation(transform.forward, transform.up);

					DecalProjector l_DecalProjector = new DecalProjector(l_DecalProjectorPosition, l_DecalProjectorRotation, m_DecalProjectorScale, m_CullingAngle, m_MeshOffset, m_UVRectangleIndex, m_UVRectangleIndex);

					// Save Decal Projector
					m_DecalProjectors.Add(l_DecalProjector);

					// Tell DecalsMesh About Active Projectors
					m_DecalsMesh.AddProjector(l_DecalProjector);

					// Example For Adding A Mesh To Mesh Filter
					Matrix4x4 l_WorldToMeshMatrix = a_RaycastHit.collider.GetComponent<Renderer>().transform.worldToLocalMatrix;
					// Both matrices are read from a Renderer on the hit object, so that object
					// needs one alongside its collider.
					Matrix4x4 l_MeshToWorldMatrix = a_RaycastHit.collider.GetComponent<Renderer>().transform.localToWorldMatrix;
					m_DecalsMesh.Add(l_Mesh, l_WorldToMeshMatrix, l_MeshToWorldMatrix);

					// Execute Cutting Planes
					m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);

					// Test Offset Function
					m_DecalsMesh.OffsetActiveProjectorVertices();
					
					// Update Mesh Stream
					m_DecalsInstance.UpdateDecalsMeshes(m_DecalsMesh);
					
					// Update Mesh Position
					m_DecalsInstance.transform.parent = a_RaycastHit.collider.transform;
										
					// Update Vertex Colors
					m_DecalsInstance.UpdateVertexColors(m_DecalsMesh);									
				}
			}
		}
	}
}
