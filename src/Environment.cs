using UnityEngine;

/// <summary>
/// Controle dos ambientes alcançáveis. Fornece dados para os ambientes filhos.
/// </summary>
public abstract class Environment : MonoBehaviour, IManaged {

	/// <summary>
	/// Origem em espaço local. Inicialmente (0, 0, 0).
	/// Referência para Transform filho, possivelmente com posição sendo alterada.
	/// </summary>
	public Vector3 begin;

	/// <summary>
	/// Fim em espaço local. Relativo ao campo begin. Inicialmente (0, 0, 0).
	/// Referência para Transform filho, possivelmente com posição sendo alterada.
	/// </summary>
	public Vector3 end;
	
	public abstract void Reset (Vector3 position, Quaternion rotation);
	
	public abstract void Hide ();
	
	/// <summary>
	/// Recupera um ponto no begin em espaço real/world.
	/// O Transform encontrado tem mudanças de posição.
	/// </summary>
	/// <returns> Posição no espaço world </returns>
	public Vector3 WorldBegin () {
		// z is always 0, and only the position is used; rotation and scale are ignored.
		return new Vector3(transform.position.x + begin.x, transform.position.y + begin.y, 0);
	}

	/// <summary>
	/// Recupera um ponto no end em espaço real/world.
	/// O Transform encontrado tem mudanças de posição.
	/// </summary>
	/// <returns> Posição no espaço world </returns>
	public Vector3 WorldEnd () {
		return new Vector3(transform.position.x + end.x, transform.position.y + end.y, 0);
	}
	
	/// <summary>
	///Calcula o centro do espaço Begin/End do ambiente. 
	/// </summary>
	/// <param name="begin"> Origem </param>
	/// <returns> Centro do espaço </returns>
	public Vector3 Center (Vector3 begin) {
		// Shifts the given point back by begin, so the result is where the origin sits if begin
		// lands on that point.
		return new Vector3(begin.x - this.begin.x, begin.y - this.begin.y, begin.z);
	}
	
	/// <summary>
	/// Calcula o tamanho do espaço Begin/End do ambiente. 
	/// </summary>
	/// <returns> Tamanho do espaço Begin/End </returns>
	public float Height () {
		// Negative when end lies below begin, for a descending piece.
		return end.y - begin.y;
	}
	
	/// <summary>
	/// Calcula o tamanho do espaço Begin/End do ambiente. 
	/// </summary>
	/// <returns> Tamanho do espaço Begin/End </returns>
	public float Width () {
		return end.x - begin.x;
	}
}
