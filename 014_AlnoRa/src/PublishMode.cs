/*
 * Defines PublishMode with two values: NEW fixed at zero, REPLACE implicitly one.
 */
using AlnoRa.Controller;

namespace AlnoRa {
	public enum PublishMode
	{
		NEW = 0,

		REPLACE
	}
}
