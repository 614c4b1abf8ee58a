namespace ZenlaDex.ConfigArea
{ 
	/// <summary>
	/// Event signalling that the selected tab of the preference config display area has changed.
	/// </summary>
	class PreferenceConfigDisplayAreaSelectedTabChangedEvent 
	{
	}
}
