/*
 * Empty class that declares only the type and has no members.
 */
using UnityEngine;

public class GAIHandler {
}
