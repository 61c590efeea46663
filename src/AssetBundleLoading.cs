/// <summary>
/// Downloads and opens the game's bundles (list category Default), showing the progress.
/// </summary>
public class AssetBundleLoading : IAssetBundleDL<AssetBundleLoading>
{
	public override string getCategory() { return LoaderSetting.assetbundle_content_id; }
}
