/// 
/// 
///   This file define the different callbacks we need to handle the interaction from the 
///   dynamic structures.
/// 
/// 

using UnityEngine;

// Actions not requiring a parameter
public delegate void Callback();

// Actions of one parameter
public delegate void Callback< T >(T arg1);

// Actions of two parameters
public delegate void Callback< T, U >(T arg1, U arg2);

// Actions of three parameters
public delegate void Callback< T, U, V >(T arg1, U arg2, V arg3);
