using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distribuição de probabilidade lógica. Recebe tipos e probabilidades que será utilizado
/// para sortear valores de acordo com a probabilidade.
/// Fornecido para IDistribution para incentivar o uso em outros locais.
/// </summary>
[Serializable]
public class Distribution : IDistribution<string, int> {

	private static Dictionary<string, int> n;

	/// <summary>
	/// Callers treat this key as a draw that spawns nothing.
	/// </summary>
	public const string NONE = "None";

	private Dictionary<string, int> probabilities;

	public Distribution() {
		Clear();
	}

	public Distribution(Dictionary<string, int> probabilities) : this() {
		Add(probabilities);
	}

	/// <summary>
	/// Adiciona uma nova chave e probabilidade.
	/// </summary>
	/// <param name="key"> Tipo da categoria </param>
	/// <param name="val"> Probabilidade ou peso </param>
	public void Add(string key, int val) {
		// Dictionary.Add throws on a duplicate key; use Update to change an existing key.
		Add(key, val, true);
	}

	/// <summary>
	/// Adiciona um conjunto de chaves e valores.
	/// </summary>
	/// <param name="probabilities"> Conjunto de chaves e probabilidades </param>
	public void Add(Dictionary<string, int> probabilities) {
		foreach (KeyValuePair<string, int> prop in probabilities ) {
			
			Add(prop.Key, prop.Value, false);
		}
	}

	/// <summary>
	/// Remove um elemento pela chave dado.
	/// </summary>
	/// <param name="key"> Chave do elemento </param>
	/// <returns> retorna true se a operação foi realizada </returns>
	public bool Remove(string key) {
		return Remove(key, true);
	}

	/// <summary>
	/// Atualiza o item da chave com o novo valor. O valor deve ser maior ou igual a 0.
	/// </summary>
	/// <param name="key"> Chave do item que será atualizado </param>
	/// <param name="item"> Novo valor do item </param>
	public void Update(string key, int item) {
		// Remove then Add lets the same key be written again without throwing.
		Remove(key, false);
		Add(key, item, false);
	}
	
	/// <summary>
	/// Atualiza o item da chave com o novo valor concatenado. O valor deve ser maior ou igual a 0.
	/// </summary>
	/// <param name="key"> Chave do item que será atualizado </param>
	/// <param name="item"> Novo valor do item </param>
	public void Update(string key, string item) {

		// remove espaços e '=' de item.
		char[] ch = new char[] { ' ', '=' };

		int item_value = 0;
		string op;

		try {
			// Examples: "-3" adds -3 to the old value, "+3" adds 3, "=5" sets 5. With "+" or "-"
			// on a missing key the parsed value becomes the new value.
			op = item.Contains("=") ? "=" : item.Contains("-") ? "-" : item.Contains("+") ? "+" : "=";
			item_value = int.Parse(item.TrimStart(ch).Trim());
		}
		catch (Exception e) {
			Debug.LogError(e.Message);
			return;
		}

		int old_value;
		int result = item_value;
		switch (op) {

			case "+":
			case "-" :
				if (probabilities.TryGetValue(key, out old_value)) {
					result = old_value + item_value;
				}
				break;
			
			case "=":
				result = item_value;
				break;
		}

		Update(key, result);
	}

	/// <summary>
	/// Atualiza o conjunto de pares chaves e valores.
	/// </summary>
	/// <param name="probabilities"> Conjunto de chaves e probabilidades </param>
	public void Update(Dictionary<string, int> probabilities) {
		foreach (KeyValuePair<string, int> prop in probabilities) {
			Remove(prop.Key, false);
			Add(prop.Key, prop.Value,false);
		}
	}

	/// <summary>
	/// Obtém o valor do item dado.
	/// </summary>
	/// <param name="key"> Chave do item </param>
	/// <returns> o valor do item no index i </returns>
	public int Value(string key) {
		// Throws KeyNotFoundException for a missing key.
		return probabilities[key];
	}

	/// <summary>
	/// Limpa pares chaves e valores da distribuição do jogo. Cuidado ao limpar de objetos estáticos,
	/// pois as mudanças afetam todos os objetos que referência o objeto.
	/// </summary>
	public void Clear() {
		probabilities = new Dictionary<string, int>();
	}

	/// <summary>
	/// Clona o objeto distribuição e seus conjuntos de chaves e valores.
	/// </summary>
	/// <returns> um objeto distribuição </returns>
	public Distribution Clone() {
		return new Distribution(probabilities);
	}

	/// <summary>
	/// Sorteia um item da distribuição de acordo com a probabilidade.
	/// </summary>
	/// <returns> chave do item </returns>
	public string Sort() {
		float sum = 0;
		// The roll lies in 0..100, so weights act as percentages; if they total less than 100, the
		// remainder returns null.
		float sort = UnityEngine.Random.value * 100;

		foreach (KeyValuePair<string, int> prop in probabilities) {
			sum += prop.Value;

			// Enumeration order decides which range of the roll each key covers.
			if (sum >= sort) {
				return prop.Key;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Formata a string exibida pelo Debug.Log(). Mostra as chaves e valores baseado em JSON.
	/// exemplo de saida: [ "c":10, "b":20, "a":40, "None": 30 ]
	/// </summary>
	/// <returns> String formatada </returns>
	public override string ToString() {
		List<string> expression = new List<string>();

		foreach (KeyValuePair<string, int> prop in probabilities) {
			expression.Add("\"" + prop.Key + "\" :  " + prop.Value);
		}

		return "[ " + String.Join (", ", expression.ToArray()) + " ]";
	}

	/// <summary>
	/// Adiciona um novo par de chave e item em probabilities.
	/// </summary>
	/// <param name="key"> Chave do novo item </param>
	/// <param name="item"> Valor do novo item </param>
	/// <param name="mustNormalize"> Determina se deve normaliza, não é utilizado </param>
	private void Add (string key, int item, bool mustNormalize) {

		// Negative weights are stored as 0, so repeated subtractions stop at 0.
		item = Mathf.Max (item, 0);
		probabilities.Add(key, item);
	}

	/// <summary>
	/// Remove o par da chave dado.
	/// </summary>
	/// <param name="key"> Chave do item </param>
	/// <returns> true se a operação foi realizada </returns>
	private bool Remove (string key, bool mustNormalize) {
		return probabilities.Remove(key);
	}
}
