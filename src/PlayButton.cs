/*
 * Button type that adds nothing to CoreButton's behaviour.
 */
using UnityEngine;

public class PlayButton : CoreButton 
{

}
