// Stand-in for the Unity plug-ins (NGUI and others).
