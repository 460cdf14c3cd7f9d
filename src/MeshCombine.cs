/*
 * Merges every SkinnedMeshRenderer under this GameObject into one skinned mesh on the GameObject
 * itself, then removes the component. Each pass collects the source meshes, bones and offset bone
 * weights in renderer order, destroys the source objects, combines the meshes, packs each listed
 * texture property into an atlas, remaps UVs to the first property's atlas rectangles and builds a
 * material with a fixed shader. The two public entry points run the same steps with different
 * shader and property lists. An enabled Animator is switched off for the work and back on
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshCombine : MonoBehaviour 
{
	/// <summary>
	/// One texture property slot: textures gathered in renderer order, the packed atlas, and
	/// packingAtlas rectangles in the same order as textures, in normalized 0 to 1 UV space.
	/// </summary>
	public class AtlasInfo
	{
		public string		strShaderTextureProperty;
		
		public List<Texture2D>		textures = new List<Texture2D>();
		public Texture2D			textureAtlas;
		public Rect[]				packingAtlas;
	}
	
	/// <summary>
	/// Holds the Animator only when this call disabled it, so only an Animator that was enabled
	/// beforehand is re-enabled at the end.
	/// </summary>
	Animator m_animator = null;
	
	readonly string		m_strShaderName = "Blame/Cube";
	/// <summary>
	/// Properties packed per pass; index 0 is the slot whose rectangles drive the UV remap.
	/// </summary>
	readonly string[]	m_strShaderProperty = {"_MainTex", "_Normal", "_Specular"};
	
	readonly string		m_strShaderName2 = "Britevik/matcap";
	readonly string[]	m_strShaderProperty2 = {"_Diffuse_map", "_alpha_map"};
	
	public void ProcessCombine()
	{
		m_animator = gameObject.GetComponent<Animator>();
		if(m_animator != null && m_animator.enabled == true){
			m_animator.enabled = false;
		}else{
			m_animator = null;
		}
		
		// With no renderers there is nothing to combine, so the Animator is restored and the
		// component removes itself.
		SkinnedMeshRenderer[] smRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		if(smRenderers.Length == 0)
		{
			if(m_animator != null)
			{
				m_animator.enabled = true;
			}
			Destroy(this);
			return;
		}
		
		List<AtlasInfo>	atlasInfos = new List<AtlasInfo>();
		// One AtlasInfo per property in listed order, so atlasInfos[0] is always the first
		// property.
		for(int i = 0 ; i < m_strShaderProperty.Length ; i++)
		{
			AtlasInfo	atlasInfo = new AtlasInfo();
			atlasInfo.strShaderTextureProperty = m_strShaderProperty[i];
			
			atlasInfos.Add(atlasInfo);
		}
		
		// Running count of bones added by earlier renderers; with 20 bones in the first renderer,
		// bone index 3 of the second becomes 23 in the combined bones list.
		int								nBoneOffset			= 0;
		// Sized by the total submesh count, but filled per renderer with vertex counts at the
		// renderer's index, which is how GetAtlasUV reads it.
		int								nCountSubMesh		= GetSubMeshCount(smRenderers);
		int[]							nMeshIndexes		= new int[nCountSubMesh];
		
		List<Transform>					bones				= new List<Transform>();
		List<BoneWeight>				boneWeights			= new List<BoneWeight>();
		
		List<CombineInstance>			combineInstances	= new List<CombineInstance>();
		for(int i = 0 ; i < smRenderers.Length ; i++)
		{
			BoneWeight[] boneWeightsTemp = smRenderers[i].sharedMesh.boneWeights;
			for(int j = 0 ; j < boneWeightsTemp.Length ; j++)
			{
				BoneWeight	boneWeight = GetBoneWeight(boneWeightsTemp[j], nBoneOffset);
				boneWeights.Add(boneWeight);
			}
			
			// The offset grows only after this renderer's weights are shifted, so its own indexes
			// start at the previous total.
			nBoneOffset += smRenderers[i].bones.Length;
			
			Transform[] transforms = smRenderers[i].bones;
			for(int j = 0 ; j < transforms.Length ; j++)
			{
				bones.Add(transforms[j]);
			}
			
			for(int nTexCount = 0 ; nTexCount < atlasInfos.Count ; nTexCount++)
			{
				string	strShaderTextureProperty = atlasInfos[nTexCount].strShaderTextureProperty;
				// A renderer lacking a texture for a property adds nothing to that slot.
				Texture2D texture2D = smRenderers[i].material.GetTexture(strShaderTextureProperty) as Texture2D;
				if(texture2D != null)
				{
					atlasInfos[nTexCount].textures.Add(texture2D);
				}
			}
			
			CombineInstance	combineInstance = new CombineInstance();
			combineInstance.mesh = smRenderers[i].sharedMesh;
			// Vertex count of this source mesh, later used to tell which UV range belongs to which
			// atlas rectangle.
			nMeshIndexes[i] = combineInstance.mesh.vertexCount;			
			
			
			
			// Each mesh is baked with its renderer's world position, its rotation with -90 degrees
			// added about X in Euler angles, and its local scale.
			combineInstance.transform = Matrix4x4.TRS(smRenderers[i].transform.position, Quaternion.Euler(smRenderers[i].transform.rotation.eulerAngles +  new Vector3(-90, 0,0)), smRenderers[i].transform.localScale);
			
			
				
			combineInstances.Add(combineInstance);
			
			// Detaching removes the object from this hierarchy at once, while Object.Destroy is
			// deferred to the end of the frame, so smRenderers[0].material is still readable when
			// the material is built below.
			smRenderers[i].gameObject.transform.parent = null;
			Destroy(smRenderers[i].gameObject);
		}	
		
		List<Matrix4x4>				bindposes		= new List<Matrix4x4>();
		// Bind poses are the bones' current world-to-local matrices, so the pose at combine time
		// becomes the rest pose; the list lines up index for index with bones.
		for(int i = 0 ; i < bones.Count ; ++i)
		{
			Matrix4x4 bindpose = bones[i].worldToLocalMatrix;
			bindposes.Add(bindpose);
		}
		
		SkinnedMeshRenderer skinMeshRender = gameObject.AddComponent<SkinnedMeshRenderer>();
		skinMeshRender.sharedMesh = new Mesh();
		// With mergeSubMeshes and useMatrices both true, the result is one submesh whose vertices
		// are transformed by each instance matrix and appended in combineInstances order, which
		// the weights, bones and UV ranges rely on.
		skinMeshRender.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);
		

		for(int i = 0 ; i < atlasInfos.Count ; i++)
		{
			if(atlasInfos[i].textures.Count == 0)
			{
				continue;
			}
			
			// A 1024 square in the first texture's format without mipmaps; PackTextures with
			// padding 0 and a 1024 maximum may resize the atlas and scale sources down to fit,
			// returning normalized rectangles.
			atlasInfos[i].textureAtlas = new Texture2D(1024, 1024, atlasInfos[i].textures[0].format, false);
			atlasInfos[i].packingAtlas = atlasInfos[i].textureAtlas.PackTextures(atlasInfos[i].textures.ToArray(), 0, 1024);
		}
		

		Vector2[] uvList = skinMeshRender.sharedMesh.uv;		
		// Only the first property's rectangles are used, so the other atlases line up with these
		// UVs only when they pack in the same layout.
		Vector2[] atlasUVs = GetAtlasUV(uvList, atlasInfos[0].packingAtlas, nMeshIndexes);
		

		Material atlasMat = new Material(Shader.Find(m_strShaderName));
		// Starts from the first source renderer's material properties, then overrides the packed
		// texture slots.
		atlasMat.CopyPropertiesFromMaterial(smRenderers[0].material);
		
		for(int i = 0 ; i < atlasInfos.Count ; i++)
		{
			if(atlasInfos[i].textureAtlas == null)
			{
				continue;
			}
			
			string	strShaderTexture = atlasInfos[i].strShaderTextureProperty;
			
			if(strShaderTexture == "_Normal")
			{
				Color[] atlasCols = GetPixels(atlasInfos[i].textureAtlas);
				atlasInfos[i].textureAtlas.SetPixels(atlasCols);
				atlasInfos[i].textureAtlas.Apply();
			}
			
			
			// Slots with no textures were skipped above, so they keep whatever the copied material
			// held.
			atlasMat.SetTexture(strShaderTexture, atlasInfos[i].textureAtlas);
		}
		
		skinMeshRender.sharedMaterial = atlasMat;	
		
		// Bones, UVs, weights and bind poses are assigned after CombineMeshes so they replace the
		// combined mesh's values; boneWeights needs one entry per combined vertex.
		skinMeshRender.bones = bones.ToArray();
		
		skinMeshRender.sharedMesh.uv = atlasUVs;
		skinMeshRender.sharedMesh.boneWeights = boneWeights.ToArray();
		skinMeshRender.sharedMesh.bindposes = bindposes.ToArray();
		
		// Bounds are recomputed because the vertices now sit in the combined space.
		skinMeshRender.sharedMesh.RecalculateBounds();
		skinMeshRender.sharedMesh.Optimize();
		
		if(m_animator != null)
		{
			m_animator.enabled = true;
		}
		
		// Self-removal makes the component one-shot; another combine needs a fresh MeshCombine.
		Destroy(this);
	}
	
	/// <summary>
	/// Same as ProcessCombine but with the second shader and property set.
	/// </summary>
	public void ProcessNpcCombine()
	{
		m_animator = gameObject.GetComponent<Animator>();
		if(m_animator != null && m_animator.enabled == true){
			m_animator.enabled = false;
		}else{
			m_animator = null;
		}
		
		
		
		SkinnedMeshRenderer[] smRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		if(smRenderers.Length == 0)
		{
			if(m_animator != null)
			{
				m_animator.enabled = true;
			}
			Destroy(this);
			return;
		}
		
		List<AtlasInfo>	atlasInfos = new List<AtlasInfo>();
		// Uses m_strShaderProperty2, so the UV remap follows the _Diffuse_map rectangles.
		for(int i = 0 ; i < m_strShaderProperty2.Length ; i++)
		{
			AtlasInfo	atlasInfo = new AtlasInfo();
			atlasInfo.strShaderTextureProperty = m_strShaderProperty2[i];
			
			atlasInfos.Add(atlasInfo);
		}
		
		int								nBoneOffset			= 0;
		int								nCountSubMesh		= GetSubMeshCount(smRenderers);
		int[]							nMeshIndexes		= new int[nCountSubMesh];
		
		List<Transform>					bones				= new List<Transform>();
		List<BoneWeight>				boneWeights			= new List<BoneWeight>();
		
		List<CombineInstance>			combineInstances	= new List<CombineInstance>();
		for(int i = 0 ; i < smRenderers.Length ; i++)
		{
			BoneWeight[] boneWeightsTemp = smRenderers[i].sharedMesh.boneWeights;
			for(int j = 0 ; j < boneWeightsTemp.Length ; j++)
			{
				BoneWeight	boneWeight = GetBoneWeight(boneWeightsTemp[j], nBoneOffset);
				boneWeights.Add(boneWeight);
			}
			
			nBoneOffset += smRenderers[i].bones.Length;
			
			Transform[] transforms = smRenderers[i].bones;
			for(int j = 0 ; j < transforms.Length ; j++)
			{
				bones.Add(transforms[j]);
			}
			
			for(int nTexCount = 0 ; nTexCount < atlasInfos.Count ; nTexCount++)
			{
				string	strShaderTextureProperty = atlasInfos[nTexCount].strShaderTextureProperty;
				Texture2D texture2D = smRenderers[i].material.GetTexture(strShaderTextureProperty) as Texture2D;
				if(texture2D != null)
				{
					atlasInfos[nTexCount].textures.Add(texture2D);
				}
			}
			
			CombineInstance	combineInstance = new CombineInstance();
			combineInstance.mesh = smRenderers[i].sharedMesh;
			nMeshIndexes[i] = combineInstance.mesh.vertexCount;			
			
			
			
			combineInstance.transform = Matrix4x4.TRS(smRenderers[i].transform.position, Quaternion.Euler(smRenderers[i].transform.rotation.eulerAngles +  new Vector3(-90, 0,0)), smRenderers[i].transform.localScale);
			
			
			
			
			combineInstances.Add(combineInstance);
			
			smRenderers[i].gameObject.transform.parent = null;
			Destroy(smRenderers[i].gameObject);
		}	
		
		List<Matrix4x4>				bindposes		= new List<Matrix4x4>();
		for(int i = 0 ; i < bones.Count ; ++i)
		{
			Matrix4x4 bindpose = bones[i].worldToLocalMatrix;
			bindposes.Add(bindpose);
		}
		
		SkinnedMeshRenderer skinMeshRender = gameObject.AddComponent<SkinnedMeshRenderer>();
		skinMeshRender.sharedMesh = new Mesh();
		skinMeshRender.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, true);
		

		for(int i = 0 ; i < atlasInfos.Count ; i++)
		{
			if(atlasInfos[i].textures.Count == 0)
			{
				continue;
			}
			
			atlasInfos[i].textureAtlas = new Texture2D(1024, 1024, atlasInfos[i].textures[0].format, false);
			atlasInfos[i].packingAtlas = atlasInfos[i].textureAtlas.PackTextures(atlasInfos[i].textures.ToArray(), 0, 1024);
		}
		

		Vector2[] uvList = skinMeshRender.sharedMesh.uv;		
		Vector2[] atlasUVs = GetAtlasUV(uvList, atlasInfos[0].packingAtlas, nMeshIndexes);
		

		// The shader named by m_strShaderName2 replaces the one ProcessCombine uses.
		Material atlasMat = new Material(Shader.Find(m_strShaderName2));
		atlasMat.CopyPropertiesFromMaterial(smRenderers[0].material);
		
		for(int i = 0 ; i < atlasInfos.Count ; i++)
		{
			if(atlasInfos[i].textureAtlas == null)
			{
				continue;
			}
			
			string	strShaderTexture = atlasInfos[i].strShaderTextureProperty;
			
			if(strShaderTexture == "_Normal")
			{
				Color[] atlasCols = GetPixels(atlasInfos[i].textureAtlas);
				atlasInfos[i].textureAtlas.SetPixels(atlasCols);
				atlasInfos[i].textureAtlas.Apply();
			}
			
			
			atlasMat.SetTexture(strShaderTexture, atlasInfos[i].textureAtlas);
		}
		
		skinMeshRender.sharedMaterial = atlasMat;	
		
		skinMeshRender.bones = bones.ToArray();
		
		skinMeshRender.sharedMesh.uv = atlasUVs;
		skinMeshRender.sharedMesh.boneWeights = boneWeights.ToArray();
		skinMeshRender.sharedMesh.bindposes = bindposes.ToArray();
		
		skinMeshRender.sharedMesh.RecalculateBounds();
		skinMeshRender.sharedMesh.Optimize();
		
		if(m_animator != null )
		{
			m_animator.enabled = true;
		}
		

		Destroy(this);
	}
	
	/// <summary>
	/// Sums subMeshCount over all renderers; a renderer with two submeshes contributes 2.
	/// </summary>
	int GetSubMeshCount(SkinnedMeshRenderer[] smRenderers)
	{
		int nSubMeshCount = 0;
		for(int i = 0 ; i < smRenderers.Length ; ++i)
		{
			nSubMeshCount += smRenderers[i].sharedMesh.subMeshCount;
		}
		return nSubMeshCount;
	}
	
	Vector2[] GetAtlasUV(Vector2[] originalUVs, Rect[] packingAtlas, int[] nMeshIndexes)
	{
		int nAtlasIndex		= 0;
		int nStartIndex		= 0;
		Vector2[] atlasUVs  = new Vector2[originalUVs.Length];
		// Each UV is mapped into its mesh's rectangle, so x 0.5 in a rectangle from 0.5 to 1
		// becomes 0.75; Mathf.Lerp clamps t to 0 to 1, so tiling UVs outside that range stick to
		// the rectangle edges.
		for(int i = 0 ; i < atlasUVs.Length ; i++)
		{
			atlasUVs[i].x = Mathf.Lerp(packingAtlas[nAtlasIndex].xMin, packingAtlas[nAtlasIndex].xMax, originalUVs[i].x);
			atlasUVs[i].y = Mathf.Lerp(packingAtlas[nAtlasIndex].yMin, packingAtlas[nAtlasIndex].yMax, originalUVs[i].y);
			
			// Advances to the next rectangle after the last vertex of the current mesh: with
			// counts {100, 50}, i = 99 triggers (99 >= 100 - 1 + 0), so vertices 100 to 149 use
			// rectangle 1.
			if( i >= nMeshIndexes[nAtlasIndex] - 1 + nStartIndex)
			{
				nStartIndex += nMeshIndexes[nAtlasIndex];
				nAtlasIndex++;
			}
		}	
		
		return atlasUVs;
	}
	
	Color[] GetPixels(Texture2D textureAtlas)
	{
		Color[] atlasCols = textureAtlas.GetPixels(0, 0, textureAtlas.width, textureAtlas.height);
		// Writes gray from green and alpha from red, dropping blue, so (0.2, 0.7, 0.1, 1) becomes
		// (0.7, 0.7, 0.7, 0.2); each pixel is independent, so loop direction doesn't matter.
		for(int j = atlasCols.Length - 1; j >= 0; j--)
		{
			Color col = atlasCols[j];
			float s = col.g;
			atlasCols[j] = new Color(s, s, s, col.r);
		}		
		
		return atlasCols;
	}
	
	BoneWeight GetBoneWeight(BoneWeight boneWeight, int nBoneOffset)
	{
		// BoneWeight is a struct, so this copy changes without touching the source array; only the
		// four indexes shift, and the weights stay as they were.
		BoneWeight	newBoneWeight = boneWeight;
		newBoneWeight.boneIndex0 += nBoneOffset;
		newBoneWeight.boneIndex1 += nBoneOffset;
		newBoneWeight.boneIndex2 += nBoneOffset;
		newBoneWeight.boneIndex3 += nBoneOffset;
		
		return newBoneWeight;
	}	
}
