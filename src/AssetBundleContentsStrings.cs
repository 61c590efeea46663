/*
 * Default key strings, one per content category, naming asset bundle content entries and the item
 * node; since the class is serializable, serialized data can override each default.
 */
using System;

[System.Serializable]
public class AssetBundleContentsStrings
{
	public string assetbundle_content_major_version = "Bundle_Major_Version";
	public string assetbundle_content_cache_key     = "CacheKey";
	public string assetbundle_content_preloadid     = "Preload";
	public string assetbundle_content_builtinid     = "Builtin";
	public string assetbundle_content_tutorialid     = "Tutorial";
	public string assetbundle_content_id            = "Default";
	public string assetbundle_content_charaid       = "Character";
	public string assetbundle_node                  = "item";
}
