#!/usr/bin/env bash
# Starts the message broker of the sample site's MSMQ executor (atom "Order"): Debian's
# rabbitmq-server, listening on 127.0.0.1 only (installed if missing; run as root). Mono's
# System.Messaging reaches it through its RabbitMQ provider (MONO_MESSAGING_PROVIDER, set by
# site/start.sh).
set -euo pipefail
if ! command -v rabbitmq-server >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq rabbitmq-server >/tmp/rabbitmq-apt.log 2>&1 || { cat /tmp/rabbitmq-apt.log; exit 1; }
fi
export ERL_EPMD_ADDRESS=127.0.0.1
if ! rabbitmqctl -q status >/dev/null 2>&1; then
  RABBITMQ_NODE_IP_ADDRESS=127.0.0.1 RABBITMQ_NODE_PORT=5672 \
    RABBITMQ_SERVER_ADDITIONAL_ERL_ARGS="-kernel inet_dist_use_interface {127,0,0,1}" \
    setsid rabbitmq-server >/dev/null 2>&1 < /dev/null &
  for _ in $(seq 90); do
    rabbitmqctl -q status >/dev/null 2>&1 && exit 0
    sleep 1
  done
  echo "RabbitMQ did not start" >&2
  exit 1
fi
